/*
 * Particle attribute ids are distinct powers of two, so they can be combined as bit flags; for
 * example Position | Velocity gives 6.
 */
using SharpDX.Direct3D11;

namespace EvveTo.Modules.Particles
{
    public enum ParticleAttribute
    {
        InitialPosition = 1,
        Position = 2,
        Velocity = 4,
        Force = 8,
        Rotation = 16,
        RotationVelocity = 32,
        RotationForce = 64,
        Age = 128,
        Size = 256,
        Color = 512,
        Normals = 1024,
        EmitterID = 2048,
        Misc = 4096
    }
}
