/*
 * Receives patch events: nodes and links added or removed, plus requests to open a node, list
 * nodes at a position, or show the patch's local automaton.
 */
using FlareTic.Graph.Interface;
using SharpDX;

namespace FlareTic.Core.Model.Graph
{
    public interface IInternalPatchListener
    {
        void NodeAdded(Node node);
        void NodeRemoved(Node node);
        void LinkAdded(Link link);
        void LinkRemoved(Link link);
        void NodeOpenRequest(Node node);
        void NodeListRequest(IInternalPatch patch, Vector2 position, Vector2 cursor);
        void ShowLocalAutomaton(IInternalPatch patch);
    }
}
