/*
 * Node instance hosted in a root node container that exposes an Evaluate step.
 */
using FlareTic.API;


namespace FlareTic.Graph.Interface
{
    public interface IRootNodeInstance : INodeInstance<IRootNodeContainer>
    {
        void Evaluate();
    }
}
