/*
 * Node instance hosted in an automaton container that exposes an Evaluate step.
 */
using FlareTic.API;


namespace FlareTic.Graph.Interface
{
    public interface IAutomatonNodeInstance : INodeInstance<IAutomatonNodeContainer>
    {
        void Evaluate();
    }
}
