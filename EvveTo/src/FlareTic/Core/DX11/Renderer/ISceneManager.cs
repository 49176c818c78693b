namespace FlareTic.Core.DX11.Renderer
{
    /// <summary>
    /// Bundles the child processor and the resource loader a scene is rendered with.
    /// </summary>
    public interface ISceneManager
    {
        IChildProcessor ChildProcessor { get; }
        IResourceLoader ResourceLoader { get; }
    }
}
