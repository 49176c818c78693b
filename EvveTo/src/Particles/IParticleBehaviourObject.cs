/*
 * Behaviours act on a particle system through Apply and report AllowInPlace and PreCollide flags;
 * the generic form adds typed properties.
 */
using FeralTic.DX11;

namespace EvveTo.Particles
{
    public interface IParticleBehaviourObject : IParticleEffectObject
    {
        bool AllowInPlace { get; }
        bool PreCollide { get; }
        void Apply(RenderContext context, ParticleSystem particles);
    }

    public interface IParticleBehaviourObject<T> : IParticleBehaviourObject
        where T : ParticleBehaviourProperties
    {
        T Properties { get; set; }
    }
}
