/*
 * Runs a compute pass over emitted particles against a plane given by a normal and a W term,
 * packed into a single Vector4 for the shader. It reads positions and velocities and writes into
 * the collision buffer the base class provides. It reports the same Plane collider type as the
 * height-only PlaneCollider.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;
using System;


namespace EvveTo.Particles
{
    public class PlaneNormalCollider : AbstractParticleCollider<PlaneNormalCollider.PlaneNormalColliderProperties>
    {
        public class PlaneNormalColliderProperties : ParticleColliderProperties
        {
            public Vector3 Normal { get; set; } 
            public float W { get; set; }
            public PlaneNormalColliderProperties()
            {
                // The defaults are Vector3.Up with W set to 0.
                Normal = Vector3.Up;
                W=0;
            }
        }

        public PlaneNormalCollider()
        {
            Properties = new PlaneNormalColliderProperties();
        }

        protected override string ShaderName
        {
            get { return "PlaneNormalCollider"; }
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
            // The normal is normalized on every call, so a normal of any non-zero length can be
            // assigned. For example, (0, 2, 0) with W 1 is sent as (0, 1, 0, 1). W is passed
            // unchanged and is not rescaled with the normal.
            ShaderInstance.SetBySemantic("PLANE", new Vector4(Vector3.Normalize(Properties.Normal),Properties.W));

            // Use Default Technique for now - Pass 0;

            int numParticleBlocks = (particles.EmittedCount + (64 - 1)) / 64;

            // Every parameter is set before ApplyPass, and CleanUpCS follows the dispatch.
            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();
        }

    }
}
