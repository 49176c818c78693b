/*
 * Declares shader access: an effect instance per shader element, sub-shader and host source by
 * name, and a host effect built from code with optional macros, which default to null.
 */
using FeralTic.DX11;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D;

namespace EvveTo
{
    //Shader renderer supporting dynamic compile flags and multiple sources
    public interface IShaderManager
    {
        EffectInstance GetShaderInstance(RenderDevice device, ShaderElement path);
        string GetSubShaderCode(string shadername);
        string GetShaderHostCode(string shadername);
        EffectInstance GetHostShader(RenderDevice device, string shadername, string code, ShaderMacro[] defines = null);
    }
}
