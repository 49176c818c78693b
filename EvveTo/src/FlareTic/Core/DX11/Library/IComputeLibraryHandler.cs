/*
 * An empty marker interface for compute library handlers.
 */
namespace FlareTic.Core.DX11.Library
{
    public interface IComputeLibraryHandler
    {
    }
}
