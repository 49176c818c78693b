using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// Triangle predicate functions.
    /// </summary>
    public class TrianglePredicateBuilder : IFunctionBuilder
    {
        public string Prefix
        {
            get { return "tripred"; }
        }

        /// <summary>
        /// No sub-shader: the triangle predicates (GenerationPredicates) have no EvveTo class.
        /// </summary>
        public ISubShader Create(string library, string function)
        {
            return null;
        }
    }
}
