using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Instance displacement functions.
    /// </summary>
    public class DisplaceInstanceBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "dispinstancefunction"; }
        }

        /// <summary>
        /// No sub-shader: no EvveTo class for instance displacement functions (ScaleNoise).
        /// </summary>
        public ISubShader Create(string library, string function)
        {
            return null;
        }
    }
}
