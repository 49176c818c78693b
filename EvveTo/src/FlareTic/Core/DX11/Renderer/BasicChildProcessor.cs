/*
 * A child processor that declares no members.
 */
namespace FlareTic.Core.DX11.Renderer
{
    public class BasicChildProcessor : IChildProcessor
    {
    }
}
