using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Operator functions. The library names the sub-shader whose code it is (its ShaderName).
    /// </summary>
    public class OperatorFunctionBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "operatorfunction"; }
        }

        public ISubShader Create(string library, string function)
        {
            switch (library)
            {
                case "operators":
                    // Operator (ShaderName "operators") for every function of the library; what it
                    // does is its Mode parameter.
                    return new Operator();
                default:
                    // thresholds, clamp: no sub-shader.
                    return null;
            }
        }
    }
}
