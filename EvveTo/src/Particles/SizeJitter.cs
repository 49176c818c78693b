/*
 * Assigns each emitted particle a size between MinSize and MaxSize, using a fixed table of random
 * numbers on the GPU. OnInitialize fills 1024 floats from a seed-0 generator, so the table
 * contents are the same on every run. Apply binds the table, the size buffer, the size range and
 * the Offset, then dispatches one pass. All of this is skipped when the particle system has sizes
 * disabled.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{
    public class SizeJitter : AbstractParticleBehaviour<SizeJitter.SizeJitterProperties>
    {
        /// <summary>
        /// Set in OnInitialize; Apply reads it without a null check, so initialization must come
        /// first.
        /// </summary>
        private DX11StructuredBuffer randomBuffer;

        public class SizeJitterProperties : ParticleBehaviourProperties
        {
            public float MinSize { get; set; }
            public float MaxSize { get; set; }
            public int ElementCount { get; set; }
            public int Offset { get; set; }
            public SizeJitterProperties()
            {
                this.MinSize = 0.5f;
                this.MaxSize = 1.0f;
                this.ElementCount = 2;
                this.Offset = 0;
            }
        }

        protected override string ShaderName
        {
            get { return "SizeJitter"; }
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

        public SizeJitter()
        {
            this.Properties = new SizeJitterProperties();
        }

        protected override void OnInitialize()
        {
            // Seed 0 fixes the sequence, and each value lies in [0, 1).
            var r = new System.Random(0);
            var randomValues = new float[1024];
            for (var i = 0; i < 1024; i++)
            {
                randomValues[i] = (float)r.NextDouble();
            }
            randomBuffer = DX11StructuredBuffer.CreateImmutable<float>(this.device, randomValues);
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            if (!particles.Properties.EnableSize)
                return;

            this.ShaderInstance.SetBySemantic("RANDOMBUFFER", randomBuffer.ShaderView);
            this.ShaderInstance.SetBySemantic("RWSIZEBUFFER", particles.SizeBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            this.ShaderInstance.SetBySemantic("MINSIZE", this.Properties.MinSize);
            // The shader receives the width of the range rather than the maximum, so the defaults
            // 0.5 and 1.0 send 0.5. If MaxSize is below MinSize, the range sent is negative.
            this.ShaderInstance.SetBySemantic("SIZERANGE", this.Properties.MaxSize - this.Properties.MinSize);
            // This is the table's own length, 1024, not ElementCount from the properties.
            this.ShaderInstance.SetBySemantic("RANDOMBUFFERCOUNT", randomBuffer.ElementCount);
            this.ShaderInstance.SetBySemantic("OFFSET", this.Properties.Offset);

            // 500 particles give (500 + 63) / 64 = 8 groups.
            int groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
