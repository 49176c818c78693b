using EvveTo.Modules.SubShaders;

namespace FlareTic.Core.DX11
{
    /// <summary>
    /// What a library function node asks its builder: the kind prefix of its keys
    /// ("flt.sg." + Prefix + "library.function") and the sub-shader for a library function.
    /// </summary>
    public interface IFunctionBuilder
    {
        string Prefix { get; }

        /// <summary>
        /// A new, uninitialized sub-shader for the function, or null when none exists.
        /// </summary>
        ISubShader Create(string library, string function);
    }
}
