/*
 * Collides emitted particles against a shape stored in two 3D textures, a distance volume and a
 * normals volume, which SdfTransform places. Both volumes must be assigned before anything runs;
 * until then ApplyCollider returns without dispatching. Otherwise one compute pass reads positions
 * and velocities and writes into the collision buffer supplied by the base collider class.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class SdfCollider : AbstractParticleCollider<SdfCollider.PropertyBag>
    {
        public class PropertyBag : ParticleColliderProperties
        {
            public Matrix SdfTransform { get; set; }
            public IDxTexture3D DistanceVolume { get; set; }
            public IDxTexture3D NormalsVolume { get; set; }


            public PropertyBag() : base()
            {
                // Only the transform gets a default here. Both volumes stay null until assigned,
                // which keeps the collider idle.
                SdfTransform = Matrix.Identity;
            }
        }

        public SdfCollider()
        {
            Properties = new PropertyBag();
        }

        protected override string ShaderName
        {
            get { return "SdfCollider"; }
        }

        public override eParticleColliderType ColliderType
        {
            get { return eParticleColliderType.Sdf; }
        }

        protected override void ApplyCollider(RenderContext context, ParticleSystem particles, DX11StructuredBuffer collisionbuffer)
        {

            // A local alias for Properties, read throughout this call.
            PropertyBag bag = Properties;

            // If either volume is missing, the whole pass is skipped, so this collider writes
            // nothing into the collision buffer on that call.
            if (bag.DistanceVolume == null || bag.NormalsVolume == null)
                return;

            // SdfTransform goes to the shader as given.
            ShaderInstance.SetBySemantic("SDFTRANSFORM",bag.SdfTransform);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            ShaderInstance.SetBySemantic("RWCOLLISIONBUFFER", collisionbuffer.UnorderedView);
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            ShaderInstance.SetBySemantic("DISTANCEVOLUME",bag.DistanceVolume.ShaderView);
            ShaderInstance.SetBySemantic("NORMALSVOLUME",bag.NormalsVolume.ShaderView);
            
            // Rounded up so a remainder below 64 particles is dispatched too.
            int numParticleBlocks = (particles.EmittedCount + 63) / 64;

            // All bindings must precede ApplyPass, and CleanUpCS follows each dispatch.
            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();
        }
    }
}
