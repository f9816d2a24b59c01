using System.Collections.Generic;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// Keeps the room's changes as undo and redo stacks; whether an undo is possible is shown on
	/// FunctionPanel's undo button.
	/// </summary>
	public class UndoCommandManager : Singleton<UndoCommandManager>
	{
		private readonly Stack<IUndoCommand> _undoStack = new Stack<IUndoCommand>();
		private readonly Stack<IUndoCommand> _redoStack = new Stack<IUndoCommand>();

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
			if (null != FunctionPanel._Instance)
			{
				FunctionPanel._Instance.AwakenUndo(_undoStack.Count > 0);
			}
		}
	}
}
