using System;
using System.Collections.Generic;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// Keeps the room's changes as undo and redo stacks; each change of state is announced through
	/// the events, and the undo button listens to onUndoStateChanged.
	/// </summary>
	public class UndoCommandManager : Singleton<UndoCommandManager>, IUndoCommandManager
	{
		private readonly Stack<IUndoCommand> _undoStack = new Stack<IUndoCommand>();
		private readonly Stack<IUndoCommand> _redoStack = new Stack<IUndoCommand>();

		public event Action<bool> onUndoStateChanged;
		public event Action<bool> onRedoStateChanged;

		public void RecordCommand(IUndoCommand command)
		{
			_undoStack.Push(command);
			_redoStack.Clear();
			_Notify();
		}

		public void Undo()
		{
			UndoUtility.StepExcute(_undoStack, _redoStack, command => command.Undo());
			_Notify();
		}

		public void Redo()
		{
			UndoUtility.StepExcute(_redoStack, _undoStack, command => command.Excute());
			_Notify();
		}

		public void Clear()
		{
			_undoStack.Clear();
			_redoStack.Clear();
			_Notify();
		}

		private void _Notify()
		{
			if (null != onUndoStateChanged)
			{
				onUndoStateChanged(_undoStack.Count > 0);
			}
			if (null != onRedoStateChanged)
			{
				onRedoStateChanged(_redoStack.Count > 0);
			}
		}
	}
}
