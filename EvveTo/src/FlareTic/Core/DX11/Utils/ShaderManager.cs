using EvveTo;
using FeralTic.DX11;
using SharpDX.Direct3D;

namespace FlareTic.Core.DX11.Utils
{
    /// <summary>
    /// The one shader manager: finds shader source in its cache and creates the effects the
    /// EvveTo objects run. Source that the cache does not hold reads as empty.
    /// </summary>
    public class ShaderManager : IShaderManager
    {
        private static readonly ShaderManager instance = new ShaderManager();

        public static ShaderManager Instance
        {
            get { return instance; }
        }

        public IShaderCache ShaderCache { get; set; }

        private string Code(string key)
        {
            var code = ShaderCache != null ? ShaderCache.GetCode(key) : null;
            return code ?? string.Empty;
        }

        public EffectInstance GetShaderInstance(RenderDevice device, ShaderElement path)
        {
            var key = path.Group + "." + path.Name + ".fx";
            return new EffectInstance(device, path.Group + "." + path.Name, Code(key), path.Defines);
        }

        public string GetSubShaderCode(string shadername)
        {
            return Code("subshaders." + shadername + ".fxh");
        }

        public string GetShaderHostCode(string shadername)
        {
            return Code(shadername + ".fx");
        }

        public EffectInstance GetHostShader(RenderDevice device, string shadername, string code, ShaderMacro[] defines = null)
        {
            return new EffectInstance(device, shadername, code, defines);
        }
    }
}
