using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Bender functions.
    /// </summary>
    public class BenderFunctionBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "bendfunction"; }
        }

        /// <summary>
        /// No sub-shader: no EvveTo class for bender functions (Twist).
        /// </summary>
        public ISubShader Create(string library, string function)
        {
            return null;
        }
    }
}
