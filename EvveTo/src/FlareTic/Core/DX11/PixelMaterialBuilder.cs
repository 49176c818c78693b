using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Pixel material functions.
    /// </summary>
    public class PixelMaterialBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "pixelmatfunction"; }
        }

        /// <summary>
        /// No sub-shader: the iqNoise sub-shader is a vertex displacer, not a pixel material
        /// function (iqNoise.NoiseRough).
        /// </summary>
        public ISubShader Create(string library, string function)
        {
            return null;
        }
    }
}
