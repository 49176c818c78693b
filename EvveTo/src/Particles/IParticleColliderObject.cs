/*
 * Colliders report one of four shape kinds and, in Apply, act on a particle system using a
 * structured collision buffer.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;

namespace EvveTo.Particles
{
    public interface IParticleColliderObject : IParticleEffectObject
    {
        eParticleColliderType ColliderType { get; }
        void Apply(RenderContext context, ParticleSystem particles, FeralTic.DX11.Resources.DX11StructuredBuffer collisionbuffer);
    }
    public enum eParticleColliderType
    {
        Plane,
        Sphere,
        Box,
        Sdf
    }
}
