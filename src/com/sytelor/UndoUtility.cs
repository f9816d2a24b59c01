/*
 * Undo and redo support: commands carrying execute and undo actions, a manager contract that
 * records them and reports availability through events, and a helper that moves one item between
 * two stacks.
 */
using System;
using System.Collections.Generic;

namespace com.sytelor
{
    // 撤销、恢复步骤
    public sealed class UndoUtility
    {
        public static void StepUndo()
        {

        }

        public static void StepRedo()
        {

        }

        /// <summary>
        /// Pops from source, applies action, then pushes onto destination, so undo and redo can
        /// shuttle an item back and forth; an empty source does nothing.
        /// </summary>
        public static void StepExcute<T>(Stack<T> source, Stack<T> destination, Action<T> action)
        {
            if(source.Count == 0)
            {
                return;
            }

            T param = source.Pop();
            action.Invoke(param);
            destination.Push(param);
        }
    }

    public interface IUndoCommand
    {
        void Excute();
        void Undo();
    }
    
    public interface IUndoCommandManager
    {
        void RecordCommand(IUndoCommand command);
        void Undo();
        void Redo();
        event Action<bool> onUndoStateChanged;
        event Action<bool> onRedoStateChanged;
    }
}
