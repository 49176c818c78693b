/*
 * Runs a compute pass that reads each emitted particle's initial position and writes its current
 * position. LerpAmount is passed to the shader as LERPVALUE.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class MorphOrigin : AbstractParticleBehaviour<MorphOrigin.MorphOriginProperties>
    {
        public class MorphOriginProperties : ParticleBehaviourProperties
        {
            public float LerpAmount { get; set; }
            public MorphOriginProperties()
            {
                // Starts at 0 and is sent unchanged on each Apply; this code does no clamping.
                LerpAmount = 0;  
            }
        }

        protected override string ShaderName
        {
            get { return "MorphOrigin"; }
        }

        public override bool AllowInPlace
        {
            get { return true; }
        }


        public override bool PreCollide
        {
            get { return false; }
        }

        public override bool AllowRotate
        {
            get { return false; }
        }

        public MorphOrigin()
        {
            Properties = new MorphOriginProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {


            // The initial positions are bound through a read-only view, while the position buffer
            // is bound writable.
            ShaderInstance.SetBySemantic("INITIALPOSITIONBUFFER", particles.InitialPositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("LERPVALUE", Properties.LerpAmount);

            // Rounds up to whole 64-thread groups: 65 particles give (65+63)/64 = 2 groups, and 0
            // particles give 0.
            int numParticleBlocks = (particles.EmittedCount + (64 - 1)) / 64;

            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();

        }


    }
}
