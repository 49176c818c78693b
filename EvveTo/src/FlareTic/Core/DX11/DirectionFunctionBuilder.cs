using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Direction functions. The library names the sub-shader whose code it is (its ShaderName).
    /// </summary>
    public class DirectionFunctionBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "directionfunction"; }
        }

        public ISubShader Create(string library, string function)
        {
            switch (library)
            {
                case "Gravity":
                    // ShaderName "gravity".
                    return new Gravity();
                default:
                    return null;
            }
        }
    }
}
