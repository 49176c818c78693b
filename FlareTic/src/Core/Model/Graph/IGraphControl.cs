/*
 * A render target with a native handle; the generic form also holds a patch of a given
 * AbstractPatch type.
 */
using System;

namespace FlareTic.Core.Model.Graph
{
    public interface IGraphControl
    {
        IntPtr Handle { get; }

        void Render();
    }

    public interface IGraphControl<T> : IGraphControl where T: AbstractPatch
    {
        T Patch { get; set; }
    }
}
