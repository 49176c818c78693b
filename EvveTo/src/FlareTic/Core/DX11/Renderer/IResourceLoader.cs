namespace FlareTic.Core.DX11.Renderer
{
    /// <summary>
    /// The part of a scene manager that loads the resources of the scene nodes.
    /// </summary>
    public interface IResourceLoader
    {
    }
}
