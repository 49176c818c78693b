namespace FlareTic.Core.DX11.Renderer
{
    /// <summary>
    /// The part of a scene manager that processes a scene node's children.
    /// </summary>
    public interface IChildProcessor
    {
    }
}
