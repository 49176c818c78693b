using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Displacement functions. The library names the sub-shader whose code it is (its ShaderName).
    /// </summary>
    public class DisplaceFunctionBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "dispfunction"; }
        }

        public ISubShader Create(string library, string function)
        {
            switch (library)
            {
                case "iqNoise":
                    return new iqNoise();
                case "noisedelay":
                    // NoiseDelay (ShaderName "noisedelay") for both of its functions; its shader
                    // function is "Displace", whatever the key names.
                    return new NoiseDelay();
                default:
                    // DelayDistance: no sub-shader.
                    return null;
            }
        }
    }
}
