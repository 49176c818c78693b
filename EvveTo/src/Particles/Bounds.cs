/*
 * Keeps particle positions within an axis-aligned box on the GPU, writing the position buffer in
 * place while also reading the initial positions. Minimum and Maximum define the box, -1 to 1 on
 * each axis by default, and Mode selects the shader technique.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{

    public class Bounds : AbstractParticleBehaviour<Bounds.BoundsProperties>
    {
        public class BoundsProperties : ParticleBehaviourProperties
        {
            public Vector3 Minimum { get; set; }
            public Vector3 Maximum { get; set; }
            /// <summary>
            /// Reuses the enum declared in Brownian, and its numeric value is used directly as a
            /// technique index.
            /// </summary>
            public Brownian.eBoundsMode Mode { get; set; }

            public BoundsProperties()
            {
                this.Minimum = new Vector3(-1.0f);
                this.Maximum = new Vector3(1.0f);
                this.Mode = Brownian.eBoundsMode.Warp;
            }
        }

        protected override string ShaderName
        {
            get { return "Bounds"; }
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

        public Bounds()
        {
            this.Properties = new BoundsProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // The technique is chosen by index, not by name: Warp gives 0 and Origin gives 1, so
            // the technique order in the "Bounds" effect must match the enum values.
            this.ShaderInstance.SelectTechnique((int)this.Properties.Mode);

            this.ShaderInstance.SetBySemantic("INITIALPOSITIONBUFFER", particles.InitialPositionBuffer.ShaderView);
            this.ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            this.ShaderInstance.SetBySemantic("BOUNDINGMIN", this.Properties.Minimum);
            this.ShaderInstance.SetBySemantic("BOUNDINGMAX", this.Properties.Maximum);
            // Uses the same round-up as the other behaviours, so 130 particles give (130 + 63) /
            // 64 = 3 groups.
            var groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
