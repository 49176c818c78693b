/*
 * A node that draws its own control at x,y, reports its size, tests hits and takes mouse, key and
 * resize input; GetNodeRect adds that size to unfolded node bounds.
 */
using FlareTic.UIKit;
using SharpDX;

namespace FlareTic.Core.Interfaces
{
    public interface IUINodeInstance
    {
        Size2 GetSize();
        void Draw(IFlareUIRenderer context, int x, int y);
        bool CheckHit(int x, int y);
        void OnMouseDown(int x, int y, bool left, bool right);
        void OnMouseUp(int x, int y, bool left, bool right);
        void OnMouseMove(int x, int y, bool left, bool right);
        void OnDoubleClick();
        void KeyDown(KeyState args);
        void KeyUp(KeyState args);
        void Resize(int w, int h);
    }
}
