/*
 * Callback that takes a node together with one of its parameters.
 */
using FlareTic.API;
using FlareTic.Core.Model.Serialization;
using FlareTic.Graph.Interface;
using FlareTic.Runtime.Serialization;

namespace FlareTic.Core.Model.Graph
{
    public delegate void NodeParameterDelegate(Node node, INodeParameter parameter);
}
