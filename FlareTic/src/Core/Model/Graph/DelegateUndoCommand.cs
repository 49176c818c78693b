using System;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// Implements an execute/undo command
    /// </summary>
    public class DelegateUndoCommand:IUndoCommand
    {
        /// <summary>
        /// Initializes a new undoable command with two actions
        /// </summary>
        /// <param name="command">Action to execute</param>
        /// <param name="undocommand">Action to undo</param>
        public DelegateUndoCommand(Action command, Action undocommand)
        {
            // Both actions are stored as given; a null one fails only when Execute or Undo invokes
            // it.
            this.command = command;
            this.undocommand = undocommand;
        }

        ///Stores execute action
        readonly Action command;
        ///Stores undo action 
        readonly Action undocommand;

       
        /// <summary>
        /// Performs the undo
        /// </summary>
        public void Undo()
        {
            undocommand.Invoke();
        }

        /// <summary>
        /// Performs the execute 
        /// </summary>
        public void Execute()
        {
            // No state is tracked, so calling Execute and Undo in a matching order is up to the
            // caller.
            command.Invoke();
        }

        /// <summary>
        /// Checks if the command can be executed
        /// </summary>
        public bool CanExecute
        {
            get
            {
                return true;
            }
        }
    }
}
