/*
 * Runs a compute pass over every emitted particle against a sphere set by Center and Radius. It
 * reads positions and velocities and writes into the collision buffer the base collider class
 * provides. The sphere is read from Properties on each call, so edits take effect on the next
 * dispatch.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class SphereCollider : AbstractParticleCollider<SphereCollider.SphereColliderProperties>
    {
        public class SphereColliderProperties : ParticleColliderProperties
        {
            public Vector3 Center { get; set; }
            public float Radius { get; set; }
            public SphereColliderProperties()
            {
                // The sphere starts at the origin with radius 0.5.
                Center = Vector3.Zero;
                Radius = 0.5f;
            }
        }


        public SphereCollider()
        {
            Properties = new SphereColliderProperties();
        }

        protected override string ShaderName
        {
            get { return "SphereCollider"; }
        }

        public override eParticleColliderType ColliderType
        {
            get { return eParticleColliderType.Sphere; }
        }

        protected override void ApplyCollider(RenderContext context, ParticleSystem particles, DX11StructuredBuffer collisionbuffer)
        {
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            ShaderInstance.SetBySemantic("RWCOLLISIONBUFFER", collisionbuffer.UnorderedView);
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // Center and radius are packed into one Vector4 as (x, y, z, radius). For example,
            // center (1, 2, 3) with radius 0.5 is sent as (1, 2, 3, 0.5).
            ShaderInstance.SetBySemantic("SPHERE", new Vector4(Properties.Center, Properties.Radius));

            // Rounds up to whole 64-thread groups: 64 particles give 1 group, and 65 give 2.
            int numParticleBlocks = (particles.EmittedCount + (64 - 1)) / 64;

            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();
        }
    }
}
