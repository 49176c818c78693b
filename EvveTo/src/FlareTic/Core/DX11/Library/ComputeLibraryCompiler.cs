/*
 * A compute library handler that declares no members.
 */
namespace FlareTic.Core.DX11.Library
{
    public class ComputeLibraryCompiler : IComputeLibraryHandler
    {
    }
}
