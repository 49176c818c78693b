/*
 * Pairs a graph node with a node parameter; both are freely settable.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Model
{
    public class ExposedParameter
    {
        public Node Node { get; set; }
        public INodeParameter Parameter { get; set; }
    }
}
