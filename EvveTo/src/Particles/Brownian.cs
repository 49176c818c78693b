/*
 * Adds random per-particle jitter to either the linear or the rotational force and velocity
 * buffers, depending on Rotate. OnInitialize fills an immutable GPU table of 65536 random vectors
 * once, and OnDispose releases it. Each Apply binds that table with a new random start offset, so
 * successive calls begin reading at different entries. Apply reads randombuffer without a null
 * check, so OnInitialize must have run first.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{

    public class Brownian : AbstractParticleBehaviour<Brownian.BrownianProperties>
    {
        /// <summary>
        /// Brownian itself never uses this enum. Bounds uses it as its mode and as a technique
        /// index, so the values 0 and 1 must stay in step with that shader.
        /// </summary>
        public enum eBoundsMode
        {
            Warp = 0,
            Origin = 1
        }

        public class BrownianProperties : ParticleBehaviourProperties
        {
            public Vector3 Strength { get; set; }

            public BrownianProperties()
            {
                this.Strength = new Vector3(0.001f);
            }
        }

        /// <summary>
        /// Created in OnInitialize and released in OnDispose, and null before initialization.
        /// </summary>
        DX11StructuredBuffer randombuffer;

        protected override string ShaderName
        {
            get { return "Brownian"; }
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
            get { return true; }
        }

        /// <summary>
        /// This generator is unseeded, so the offsets it produces differ from run to run, unlike
        /// the fixed-seed table.
        /// </summary>
        System.Random r = new System.Random();

        public Brownian()
        {
            this.Properties = new BrownianProperties();

        }
        /// <summary>
        /// Returns count vectors whose components lie in [-width/2, width/2): NextDouble gives [0,
        /// 1), subtracting 0.5 gives [-0.5, 0.5), and the result is then scaled. With width 1.0, a
        /// draw of 0.8 becomes 0.3. The same seed always yields the same table.
        /// </summary>
        static Vector3[] GenerateVector3(int count, int seed, float width)
        {
            var vectors = new Vector3[count];
            var rand = new System.Random(seed);

            for (var i = 0; i < count; i++)
            {
                var x = System.Convert.ToSingle(rand.NextDouble()) - 0.5f;
                x *= width;
                var y = System.Convert.ToSingle(rand.NextDouble()) - 0.5f;
                y *= width;
                var z = System.Convert.ToSingle(rand.NextDouble()) - 0.5f;
                z *= width;
                vectors[i] = new Vector3(x, y, z);
            }

            return vectors;
        }
        protected override void OnInitialize()
        {
            // Seed 50 makes the table identical on every initialization.
            var randomVectors = GenerateVector3(65536, 50, 1.0f);
            this.randombuffer = DX11StructuredBuffer.CreateImmutable<Vector3>(this.device, randomVectors);
        }
        protected override void OnDispose()
        {
            if (this.randombuffer != null)
                this.randombuffer.Dispose();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            this.ShaderInstance.SelectTechnique("ApplyAccumulate");

            // When Rotate is set, force and velocity go to the rotation buffers instead of the
            // linear ones.
            if (this.Rotate)
            {
                this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.RotationForceBuffer.UnorderedView);
            }
            else
            {
                this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            }
            if (this.Rotate)
            {
                this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.RotationVelocityBuffer.UnorderedView);
            }
            else
            {
                this.ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);

            }

            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            this.ShaderInstance.SetBySemantic("STRENGTH", this.Properties.Strength);
            this.ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            this.ShaderInstance.SetBySemantic("RANDOMBUFFERCOUNT", randombuffer.ElementCount);
            // Next(0, count) returns a value from 0 to count-1, so the offset always names a valid
            // entry in the table.
            this.ShaderInstance.SetBySemantic("RANDOMBUFFEROFFSET", this.r.Next(0, randombuffer.ElementCount));
            this.ShaderInstance.SetBySemantic("RANDOMBUFFER", randombuffer.ShaderView);

            int groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
