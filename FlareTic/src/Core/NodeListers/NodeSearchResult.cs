/*
 * Pairs one node's metadata with a float score, and is the element type that node searches return.
 */
using FlareTic.API.Graph;

namespace FlareTic.Core.NodeListers
{
    public struct NodeSearchResult
    {
        public INodeMetadata Node;
        public float Score;
    }
}
