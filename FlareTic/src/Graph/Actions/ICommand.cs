/*
 * Minimal command contract: Execute runs the command and CanExecute reports whether it may run.
 */
using System;

namespace FlareTic.Graph.Actions
{
    public interface ICommand
    {
        void Execute();

        Boolean CanExecute { get; }
    }
}
