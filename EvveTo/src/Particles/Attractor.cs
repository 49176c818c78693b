/*
 * Adds an attractor's contribution to every emitted particle on the GPU. Apply binds the system's
 * force, position and velocity buffers, plus the attractor settings, to the "Attractor" compute
 * effect, then dispatches a single pass. The constructor creates the AttractorProperties object,
 * so Apply never reads a null Properties.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{
    public class Attractor : AbstractParticleBehaviour<Attractor.AttractorProperties>
    {

        public class AttractorProperties : ParticleBehaviourProperties
        {
            public Vector3 Position { get; set; }
            public float Radius { get; set; }
            public Vector3 Strength { get; set; }

            public AttractorProperties()
            {
                this.Position = Vector3.Zero;
                this.Radius = 0.1f;
                this.Strength = new Vector3(0.1f);
            }
        }

        protected override string ShaderName
        {
            get { return "Attractor"; }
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

        public Attractor()
        {
            this.Properties = new AttractorProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            this.ShaderInstance.SelectTechnique("ApplyAccumulate");
            this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            // Position and radius are sent together as one Vector4, with xyz holding the position
            // and w the radius, so the defaults send (0, 0, 0, 0.1).
            this.ShaderInstance.SetBySemantic("ATTRACTORPOSITION", new Vector4(this.Properties.Position, this.Properties.Radius));
            this.ShaderInstance.SetBySemantic("ATTRACTORFORCE", this.Properties.Strength);
            // The power parameter is always sent as 1.0 and is not exposed in AttractorProperties.
            this.ShaderInstance.SetBySemantic("ATTRACTORPOWER", 1.0f);
            this.ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // Rounds up to whole blocks of 64 particles: 100 particles give (100 + 63) / 64 = 2
            // groups, 64 give 1, and 0 give 0.
            var groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            // Runs the context's compute clean-up after the dispatch, before the next behaviour
            // binds its own buffers.
            context.CleanUpCS();
        }
    }
}
