/*
 * A shader script manager class that declares no members.
 */
namespace FlareTic.Core.DX11.Utils
{
    public class ShaderScriptManager
    {
    }
}
