/*
 * Apply takes a position buffer with element and process counts, and ApplyGrid hands the grid to a
 * shader; the grid count and transform are also exposed.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;

namespace EvveTo.Particles
{
    public interface IGridHashObject
    {
        void Apply(RenderContext context, IDxUnorderedResource positionbuffer, int ElementCount, int ProcessCount);
        void ApplyGrid(EffectInstance shader);
        int GridCount { get; }
        Matrix Transform { get; }
    }
}
