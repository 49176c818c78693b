/*
 * Wraps two delegates as an undoable command: Execute calls the first and Undo calls the second.
 * CanExecute is always true, so UndoRedoStack always runs it and records it.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Engine.Actions
{
    public class DelegateUndoCommand : IUndoCommand
    {
        private readonly System.Action executeAction;
        private readonly System.Action undoAction;

        public DelegateUndoCommand(System.Action executeAction, System.Action undoAction)
        {
            this.executeAction = executeAction;
            this.undoAction = undoAction;
        }

        public void Undo()
        {
            undoAction();
        }


        public void Execute()
        {
            executeAction();
        }

        public bool CanExecute
        {
            get
            {
                return true;
            }
        }
    }
}
