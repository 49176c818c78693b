namespace FlareTic.UIKit
{
    /// <summary>
    /// A control drawn inside a node: its size, drawing, hit test and input.
    /// </summary>
    public interface IUIElementBase
    {
        int Width { get; }
        int Height { get; }

        void Draw(IFlareUIRenderer renderer);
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
