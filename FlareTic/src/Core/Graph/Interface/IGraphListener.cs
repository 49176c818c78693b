/*
 * Receives notice that a parameter was added to a node.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.Graph.Interface
{
    public interface IGraphListener
    {
        void ParameterAdded(Node node, INodeParameter parameter);
    }
}
