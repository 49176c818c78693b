/*
 * Runs a compute pass over every emitted particle against a plane given only by the height Y. It
 * reads positions and velocities and writes into the collision buffer supplied by the base
 * collider class, using the shader's default technique.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class PlaneCollider : AbstractParticleCollider<PlaneCollider.PlaneColliderProperties>
    {
        public class PlaneColliderProperties : ParticleColliderProperties
        {
            /// <summary>
            /// Only a height is stored here, unlike the normal-and-W plane in PlaneNormalCollider.
            /// </summary>
            public float Y { get; set; }
            public PlaneColliderProperties()
            {
                Y = 0;
            }
        }

        public PlaneCollider()
        {
            Properties = new PlaneColliderProperties();
        }

        protected override string ShaderName
        {
            get { return "PlaneCollider"; }
        }

        public override eParticleColliderType ColliderType
        {
            get { return eParticleColliderType.Plane; }
        }

        protected override void ApplyCollider(RenderContext context, ParticleSystem particles, DX11StructuredBuffer collisionbuffer)
        {
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            ShaderInstance.SetBySemantic("RWCOLLISIONBUFFER", collisionbuffer.UnorderedView);
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // Y is sent unchanged, with no transform applied.
            ShaderInstance.SetBySemantic("PLANEY", Properties.Y);

            // Use Default Technique for now - Pass 0;

            int numParticleBlocks = (particles.EmittedCount + 63) / 64;

            // Parameters must all be set before ApplyPass. CleanUpCS runs after each dispatch.
            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();
        }

    }
}
