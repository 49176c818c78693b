/*
 * Runs the ApplyAccumulate technique over every emitted particle. It binds a 2D texture placed by
 * FieldTransform and scaled per axis by Strength, and writes into the force and velocity buffers.
 * When Rotate is set it writes into the rotation force and rotation velocity buffers instead.
 * Nothing is dispatched until a texture has been assigned, so Apply may be called safely while
 * FieldTexture is still null.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class Field2d : AbstractParticleBehaviour<Field2d.Field2dProperties>
    {
        public class Field2dProperties : ParticleBehaviourProperties
        {
            public Vector2 Strength { get; set; }
            public Matrix FieldTransform { get; set; }
            public IDxTexture2D FieldTexture { get; set; }
            public Field2dProperties()
            {
                // Both axes start at 1, so the field is unscaled until Strength is changed.
                Strength = new Vector2(1);
            }
        }



        protected override string ShaderName
        {
            get { return "ForceField2d"; }
        }

        public override bool AllowInPlace
        {
            get { return true; }
        }


        /// <summary>
        /// Field2d is the only one of the three behaviours here that reports true for this flag.
        /// </summary>
        public override bool PreCollide
        {
            get { return true; }
        }


        public override bool AllowRotate
        {
            get { return false; }
        }

        public Field2d()
        {
            Properties = new Field2dProperties();
        }



        public override void Apply(RenderContext context, ParticleSystem particles)
        {

            // With no texture there is nothing to bind, so the whole pass is skipped for this
            // call.
            if (Properties.FieldTexture ==null)
                return;


            // The technique is selected first, before any parameters are set.
            ShaderInstance.SelectTechnique("ApplyAccumulate");
            // Both buffer choices check the same Rotate flag, so force and velocity always come
            // from the same set, either linear or rotation.
            if (Rotate)
                ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.RotationForceBuffer.UnorderedView);
            else
                ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            if (Rotate)
                ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.RotationVelocityBuffer.UnorderedView);
            else
                ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("FIELDTEXTURE", Properties.FieldTexture.ShaderView);
            // The inverse is computed here on every call. FieldTransform is therefore set as the
            // field's placement, not pre-inverted.
            ShaderInstance.SetBySemantic("FIELDTRANSFORM", Matrix.Invert(Properties.FieldTransform));
            ShaderInstance.SetBySemantic("FIELDSTRENGTH", Properties.Strength);
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);

            // Rounded up: with 100 particles this gives 2 groups of 64.
            int numParticleBlocks = (particles.EmittedCount + 63) / 64;

            // All parameters must be set before ApplyPass. CleanUpCS follows the dispatch.
            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();

        }

    }
}
