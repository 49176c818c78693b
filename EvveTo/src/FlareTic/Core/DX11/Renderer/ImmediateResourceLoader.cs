/*
 * A resource loader that declares no members.
 */
namespace FlareTic.Core.DX11.Renderer
{
    public class ImmediateResourceLoader : IResourceLoader
    {
    }
}
