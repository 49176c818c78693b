/*
 * Computes flocking forces for every emitted particle by running three compute passes, Align,
 * Cohesion and Separation, over the same bindings. Each pass reads positions and velocities and
 * writes into the one force buffer. Each rule has a sight distance and a weight in
 * FlockProperties, and by default separation looks half as far as the other two (2 against 4). No
 * delta time is bound.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{
    public class Flock : AbstractParticleBehaviour<Flock.FlockProperties>
    {
        public class FlockProperties : ParticleBehaviourProperties
        {
            public float CohesionSight { get; set; }
            public float CohesionWeight { get; set; }

            public float AlignSight { get; set; }
            public float AlignWeight { get; set; }

            public float SeparateSight { get; set; }
            public float SeparateWeight { get; set; }

            public FlockProperties()
            {
                this.CohesionSight = 4.0f;
                this.CohesionWeight = 1.0f;

                this.AlignSight = 4.0f;
                this.AlignWeight = 1.0f;

                this.SeparateSight = 2.0f;
                this.SeparateWeight = 1.0f;
            }
        }

        protected override string ShaderName
        {
            get { return "Flock"; }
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
        public Flock()
        {
            this.Properties = new FlockProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {

            // All buffers and parameters are bound once, before any technique is selected, and the
            // three passes below share them.
            this.ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            this.ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);

            this.ShaderInstance.SetBySemantic("ALIGNMENTSIGHT", this.Properties.AlignSight);
            this.ShaderInstance.SetBySemantic("ALIGNMENTWEIGHT", this.Properties.AlignWeight);

            this.ShaderInstance.SetBySemantic("COHESIONSIGHT", this.Properties.CohesionSight);
            this.ShaderInstance.SetBySemantic("COHESIONWEIGHT", this.Properties.CohesionWeight);

            this.ShaderInstance.SetBySemantic("SEPARATIONSIGHT", this.Properties.SeparateSight);
            this.ShaderInstance.SetBySemantic("SEPARATIONWEIGHT", this.Properties.SeparateWeight);

            // Computed once and reused for all three dispatches: 200 particles give (200 + 63) /
            // 64 = 4 groups per pass.
            var groupCount = (particles.EmittedCount + 63) / 64;

            // The three dispatches run in this order against the same force buffer. For each one,
            // the technique is selected and its pass applied before that dispatch.
            this.ShaderInstance.SelectTechnique("Align");
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);


            this.ShaderInstance.SelectTechnique("Cohesion");
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);


            this.ShaderInstance.SelectTechnique("Separation");
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);


            // Clean-up runs once after the last pass, so the bindings stay in place across all
            // three dispatches.
            context.CleanUpCS();
        }
    }
}
