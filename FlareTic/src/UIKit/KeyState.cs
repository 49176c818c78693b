namespace FlareTic.UIKit
{
    /// <summary>
    /// The key event handed to a UI element's KeyDown and KeyUp.
    /// </summary>
    public class KeyState
    {
    }
}
