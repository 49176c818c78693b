/*
 * Runs commands and keeps two stacks so that undoable commands can be reversed and replayed.
 * ExecuteCommand runs a new command and clears the redo history. Undo pops the newest undoable
 * command, reverses it and moves it to the redo stack. Redo pops that command and runs it again
 * through the same path, this time without clearing the redo stack.
 */
using FlareTic.Graph.Actions;
using System.Collections.Generic;

namespace FlareTic.Core.Commands
{
    public class UndoRedoStack
    {
        Stack<IUndoCommand> undostack = new Stack<IUndoCommand>();
        Stack<ICommand> redostack = new Stack<ICommand>();

        public void ExecuteCommand(ICommand command)
        {
            ProcessCommand(command, true);
        }

        public void Undo()
        {
            if (undostack.Count > 0)
            {
                IUndoCommand command = undostack.Pop();
                command.Undo();
                redostack.Push(command);
            }
        }

        public void Redo()
        {
            if (redostack.Count > 0)
            {
                ICommand command = redostack.Pop();
                ProcessCommand(command, false);
            }
        }

        /// <summary>
        /// When CanExecute is false nothing runs and the redo stack is kept. A command that is not
        /// an IUndoCommand still runs but is never recorded, so it cannot be undone.
        /// </summary>
        private void ProcessCommand(ICommand command, bool flushRedo)
        {
            if (command.CanExecute)
            {
                // Redo passes false here so that replaying one entry keeps the remaining redo
                // entries.
                if (flushRedo)
                {
                    redostack.Clear();
                }

                if (command is IUndoCommand)
                {
                    undostack.Push((IUndoCommand)command);
                }
                command.Execute();
            }
        }

    }
}
