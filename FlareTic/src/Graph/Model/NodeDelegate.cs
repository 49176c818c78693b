/*
 * Callback signature that takes a single graph node.
 */
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Model
{
    public delegate void NodeDelegate(Node node);
}
