/*
 * Callback for a node instance added to a node.
 */
using FlareTic.API;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.Model.Graph
{
    public delegate void NodeInstanceAddedDelegate(Node node,INodeInstance instance);
}
