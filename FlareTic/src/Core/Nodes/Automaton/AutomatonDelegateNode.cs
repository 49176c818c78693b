using System;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.Nodes.Automaton
{
    /// <summary>
    /// An automaton node whose pins and work come from a function: given the container, it makes
    /// the pins and returns the action run on each evaluation.
    /// </summary>
    public class AutomatonDelegateNode : IAutomatonNodeInstance, IAutomatonDelegateNode
    {
        private Func<IAutomatonNodeContainer, Action> createaction;
        private Action action;

        public void AssignFunc(Func<IAutomatonNodeContainer, Action> createaction)
        {
            this.createaction = createaction;
        }

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.action = this.createaction(container);
        }

        public void Evaluate()
        {
            if (this.action != null) this.action();
        }

        public void Dispose()
        {
        }
    }
}
