/*
 * Runs a compute pass over every emitted particle's velocity, or over its rotation velocity when
 * Rotate is set. Amount is passed to the shader under the DAMPINGAMOUT semantic. Only the velocity
 * buffer is bound, with no positions or delta time.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;


namespace EvveTo.Particles
{
    public class VelocityDamp : AbstractParticleBehaviour<VelocityDamp.VelocityDampProperties>
    {
        public class VelocityDampProperties : ParticleBehaviourProperties
        {
            public float Amount { get; set; }
            public VelocityDampProperties()
            {
                // Defaults to 1 and is sent unchanged on each Apply.
                Amount = 1;  
            }
        }

        protected override string ShaderName
        {
            get { return "DampVelocity"; }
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

        public VelocityDamp():base()
        {
            Properties = new VelocityDampProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {


            // Rotate swaps the linear velocity buffer for the rotation velocity buffer, so only
            // one of them is bound per call.
            if (Rotate)
                ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.RotationVelocityBuffer.UnorderedView);
            else
                ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("DAMPINGAMOUT", Properties.Amount);

            // Rounds up to whole 64-thread groups: 10 particles give 1 group, and 128 give 2.
            int numParticleBlocks = (particles.EmittedCount + (64 - 1)) / 64;

            // Both parameters must be set before ApplyPass, and CleanUpCS follows the dispatch.
            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();

        }


    }
}
