/*
 * Callbacks that take a single node or a sequence of nodes.
 */
using System.Collections.Generic;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.Model.Graph
{
    public delegate void NodeEventDelegate(Node node);
    public delegate void NodeListEventDelegate(IEnumerable<Node> nodes);
}
