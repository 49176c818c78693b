/*
 * Applies a force sampled from a user-supplied 3D texture to every emitted particle. It writes to
 * either the linear or the rotational force and velocity buffers, depending on Rotate. Apply does
 * nothing until FieldTexture is set. FieldTransform places the field, and Strength scales it,
 * defaulting to 1 on each axis.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{

    public class Field3d : AbstractParticleBehaviour<Field3d.Field3dProperties>
    {
        public class Field3dProperties : ParticleBehaviourProperties
        {
            public Vector3 Strength { get; set; }
            /// <summary>
            /// The constructor does not assign this, so it holds the struct's all-zero default
            /// until set, and Apply sends its inverse to the shader.
            /// </summary>
            public Matrix FieldTransform { get; set; }
            public IDxTexture3D FieldTexture { get; set; }

            public Field3dProperties()
            {
                this.Strength = new Vector3(1.0f);
            }
        }



        protected override string ShaderName
        {
            get { return "ForceField3d"; }
        }

        public override bool AllowInPlace
        {
            get { return true; }
        }

        public override bool PreCollide
        {
            get { return true; }
        }

        public override bool AllowRotate
        {
            get { return false; }
        }

        public Field3d()
        {
            this.Properties = new Field3dProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // Without a texture, the whole pass is skipped, including binding, dispatch and
            // clean-up.
            if (this.Properties.FieldTexture == null)
                return;

            this.ShaderInstance.SelectTechnique("ApplyAccumulate");
            if (this.Rotate)
            {
                this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.RotationForceBuffer.UnorderedView);
            }
            else
            {
                this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            }
            this.ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            if (this.Rotate)
            {
                this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.RotationVelocityBuffer.UnorderedView);
            }
            else
            {
                this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
            }
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            this.ShaderInstance.SetBySemantic("FIELDTEXTURE", this.Properties.FieldTexture.ShaderView);
            // The shader receives the inverse of FieldTransform, not the transform itself.
            this.ShaderInstance.SetBySemantic("FIELDTRANSFORM", Matrix.Invert(this.Properties.FieldTransform));
            this.ShaderInstance.SetBySemantic("FIELDSTRENGTH", this.Properties.Strength);
            this.ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // Rounds up to blocks of 64, so 65 particles give 2 groups.
            int groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
