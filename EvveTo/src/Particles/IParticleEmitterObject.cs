/*
 * Emitters report whether they are indirect and return an int from Emit.
 */
using FeralTic.DX11;

namespace EvveTo.Particles
{
    public interface IParticleEmitterObject : IParticleEffectObject
    {
        bool IsIndirect { get; }
        int Emit(RenderContext context, ParticleSystem particles);
    }
}
