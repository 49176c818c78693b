/*
 * Contract for a node search popup that is placed, bound to a patch at a position, and shown.
 */
using FlareTic.Graph.Interface;
using SharpDX;

namespace FlareTic.API
{
    public interface INodeSearcher
    {
        void SetPosition(float x, float y);
        void AssignLister(IInternalPatch patch, Vector2 position); 
        void Show();
    }
}
