namespace FlareTic.UIKit
{
    /// <summary>
    /// Draws UI elements. Move offsets later drawing by (x, y) until Restore undoes it.
    /// </summary>
    public interface IFlareUIRenderer
    {
        void Move(int x, int y);
        void Restore();
    }
}
