/*
 * Result of a hit test on the graph: nothing, a node, one of its pins, or the node's UI area.
 */
using FlareTic.UIKit;
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Model;
using SharpDX;
using FlareTic.Graph.IO.History;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Interfaces;

namespace FlareTic.Core.Model.Graph
{
    public enum eHitType
    {
        NoHit,
        Node,
        Pin,
        UI
    }
}
