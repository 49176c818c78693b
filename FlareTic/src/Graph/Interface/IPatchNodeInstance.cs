/*
 * Node instance that wraps an internal patch and has an Initialize step.
 */
using FlareTic.API;

namespace FlareTic.Graph.Interface
{
    public interface IPatchNodeInstance
    {
        IInternalPatch Patch { get; }
        void Initialize();
    }
}
