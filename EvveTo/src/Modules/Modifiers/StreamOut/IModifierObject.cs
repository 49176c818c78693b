/*
 * Modifiers are initialized with a device and shader manager, then Modify turns input geometry
 * into output geometry, given the parent modifier; the generic form adds typed properties.
 */
using FeralTic.DX11;
using System;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public interface IModifierObject : IDxResource
    {
        Func<bool> UpdateProperties { get; set; }
        void Initialize(RenderDevice device, IShaderManager shaderManager);
        IDxGeometry Modify(RenderContext context, IDxGeometry geometry, IModifierObject parentmodifier);
    }

    public interface IModifierObject<T> : IModifierObject
        where T : StreamOutModifierProperties
    {
        T Properties { get; set; }
    }
}
