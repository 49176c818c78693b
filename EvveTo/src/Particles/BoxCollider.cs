/*
 * Runs a compute pass over every emitted particle against a box, reading positions and velocities
 * and writing into the collision buffer that the base collider class hands to ApplyCollider. The
 * box comes from a matrix plus a flag that flips a sign sent to the shader. Both are read from
 * Properties on each ApplyCollider call, so any change takes effect on the next dispatch.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class BoxCollider : AbstractParticleCollider<BoxCollider.BoxColliderProperties>
    {
        public class BoxColliderProperties : ParticleColliderProperties
        {
            public Matrix Transform { get; set; }
            public bool Inside { get; set; }
            public BoxColliderProperties()
            {
                // Identity and false are the defaults, so a fresh collider sends the identity
                // matrix and a sign of 1.
                Transform = Matrix.Identity;
                Inside = false;
            }
        }



        public BoxCollider()
        {
            Properties = new BoxColliderProperties();
        }

        protected override string ShaderName
        {
            get { return "BoxCollider"; }
        }

        public override eParticleColliderType ColliderType
        {
            get { return eParticleColliderType.Box; }
        }

        protected override void ApplyCollider(RenderContext context, ParticleSystem particles, DX11StructuredBuffer collisionbuffer)
        {
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            ShaderInstance.SetBySemantic("RWCOLLISIONBUFFER", collisionbuffer.UnorderedView);
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // Inside becomes a sign: true sends -1 and false, the default, sends 1.
            ShaderInstance.SetBySemantic("BOXSIGN", (Properties.Inside) ? -1f : 1f);

            // Rounded up to whole 64-thread groups: 200 particles give 4 groups.
            int numParticleBlocks = (particles.EmittedCount + 63) / 64;
            ShaderInstance.SetBySemantic("BOXTRANSFORMINVERSE", Properties.Transform);

            // Every SetBySemantic call has to come before ApplyPass. Dispatch then launches the
            // groups counted above, and CleanUpCS follows each dispatch.
            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();
        }
    }
}
