/*
 * Emits a batch of Count particles on each DoEmit call. Positions are scattered within Radius of
 * Position and velocities are spread around Velocity, both generated on the CPU from seeded random
 * sequences. They are uploaded into two dynamic structured buffers and handed to a compute pass
 * that writes the system's initial-position, position and velocity buffers. UpdateBuffers runs at
 * initialization and again before each emit, so Count may change between calls. With FixedSeed
 * set, each emit repeats the same positions and velocities.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D11;
using System;
using System.Linq;


namespace EvveTo.Particles
{
    public class SphereEmitter : AbstractParticleEmitter<SphereEmitter.EmitterProperties>
    {
        #region Propertie Bags
        public class EmitterProperties : ParticleEmitterProperties
        {
            /// <summary>
            /// The number of particles per emit. It also sets the size of the upload buffers and
            /// arrays, and it is the value DoEmit returns.
            /// </summary>
            public int Count { get; set; }
            public Vector3 Position { get; set; }
            public float Radius { get; set; }
            public Vector3 Velocity { get; set; }
            /// <summary>
            /// The full width of the random spread on each axis: each velocity component lands
            /// within half this value of the matching Velocity component.
            /// </summary>
            public Vector3 VelocityDeviation { get; set; }
            public Color4 Color { get; set; }
            public int PositionSeed { get; set; }
            public int VelocitySeed { get; set; }
            /// <summary>
            /// When true, PositionSeed and VelocitySeed are used for every emit. When false, both
            /// seeds are ignored.
            /// </summary>
            public bool FixedSeed { get; set; }

            public EmitterProperties()
            {
                Count = 32;
                Position = new Vector3(0, 5, 0);
                Radius = 0.5f;
                Velocity = new Vector3(0, -0.2f, 0);
                VelocityDeviation = new Vector3(0.01f, 0.01f, 0.01f);
                Color = Color4.White;
                PositionSeed = 0;
                VelocitySeed = 0;
                FixedSeed = false;
            }

        }
        #endregion Propertie Bags

        protected override string ShaderName
        {
            get { return "RandomEmitter"; }
        }

        public override bool IsIndirect
        {
            get { return false; }
        }

        /// <summary>
        /// Dynamic upload buffers with one Vector3 per emitted particle, paired with the CPU arrays
        /// below. All four are replaced together when Count changes.
        /// </summary>
        DX11StructuredBuffer pos;
        DX11StructuredBuffer vel;
        Vector3[] posarray;
        Vector3[] velarray;

        /// <summary>
        /// Only draws seeds for emits without a fixed seed; each generator builds its own Random
        /// from the seed it is given.
        /// </summary>
        Random r = new Random();

        public SphereEmitter()
        {
            Properties = new EmitterProperties();
        }

        private void UpdateBuffers()
        {


            // Reallocates when no buffer exists yet or when Count differs from the current element
            // count. Otherwise the buffers and arrays are reused, so a steady Count allocates
            // nothing per emit.
            if (pos == null || Properties.Count != pos.ElementCount)
            {
                // The old buffers are disposed before new ones are created, so a resize does not
                // leave the previous GPU resources alive.
                if (pos != null)
                {
                    pos.Dispose();
                    pos = null;
                }
                if (vel != null)
                {
                    vel.Dispose();
                    vel = null;
                }

                posarray = new Vector3[Properties.Count];
                velarray = new Vector3[Properties.Count];

                pos = DX11StructuredBuffer.CreateDynamic<Vector3>(device, Properties.Count);
                vel = DX11StructuredBuffer.CreateDynamic<Vector3>(device, Properties.Count);
            }
        }



        protected override void OnInitialize()
        {
            UpdateBuffers();
        }

        /// <summary>
        /// Fills data with points at a random distance in [0, radius) from initial, along a random
        /// direction. The direction has each component in [-0.5, 0.5) and is normalized, then
        /// scaled by the distance. With radius 0.5 and initial (0, 5, 0), a direction (1, 0, 0) and
        /// a draw of 0.4 give distance 0.2 and the point (0.2, 5, 0).
        /// </summary>
        private void GenerateInSphere(Vector3[] data, int seed, float radius, Vector3 initial)
        {
            // A new Random per call makes the output depend only on seed, so the same seed always
            // gives the same points.
            Random r = new Random(seed);

            for (int i = 0; i < data.Length; i++)
            {
                float distance = Convert.ToSingle(r.NextDouble() * radius);
                float dirX = Convert.ToSingle(r.NextDouble()) - 0.5f;
                float dirY = Convert.ToSingle(r.NextDouble()) - 0.5f;
                float dirZ = Convert.ToSingle(r.NextDouble()) - 0.5f;

                Vector3 v = new Vector3(dirX, dirY, dirZ);
                v.Normalize();

                v *= distance;

                v += initial;

                data[i] = v;

            }
        }

        /// <summary>
        /// Sets each component to initial plus a draw in [-0.5, 0.5) times the matching width
        /// component. With the defaults, Y = -0.2 + r * 0.01, which falls in [-0.205, -0.195).
        /// </summary>
        private void GenerateVector3(Vector3[] data, int seed, Vector3 width, Vector3 initial)
        {
            Random r = new Random(seed);
            for (int i = 0; i < data.Length; i++)
            {
                float randomX = Convert.ToSingle(r.NextDouble()) - 0.5f;
                data[i].X = initial.X + randomX * width.X;
                float randomY = Convert.ToSingle(r.NextDouble()) - 0.5f;
                data[i].Y = initial.Y + randomY * width.Y;
                float randomZ = Convert.ToSingle(r.NextDouble()) - 0.5f;
                data[i].Z = initial.Z + randomZ * width.Z;
            }
        }

        protected override int DoEmit(RenderContext context, ParticleSystem particles)
        {
            // Runs first so the arrays and buffers match the current Count before they are filled
            // and uploaded.
            UpdateBuffers();

            // Seeds come from the emitter's own Random unless FixedSeed is set, so successive
            // emits differ by default.
            int positionSeed = (Properties.FixedSeed) ? Properties.PositionSeed : r.Next();
            int velocitySeed = (Properties.FixedSeed) ? Properties.VelocitySeed : r.Next();


            GenerateInSphere(posarray, positionSeed, Properties.Radius, Properties.Position);
            GenerateVector3(velarray, velocitySeed, Properties.VelocityDeviation, Properties.Velocity);

            // The uploads happen before the views are bound below, so the shader reads this emit's
            // data.
            pos.WriteData<Vector3>(context, posarray);
            vel.WriteData<Vector3>(context, velarray);

            // Color is written only when the particle system keeps a color buffer. The EmitColor
            // technique then takes one Color value for the whole batch.
            if (particles.Properties.EnableColor)
            {
                ShaderInstance.SelectTechnique("EmitColor");
                ShaderInstance.SetBySemantic("EMITCOLOR", Properties.Color);
                ShaderInstance.SetBySemantic("RWCOLORBUFFER", particles.ColorBuffer.UnorderedView);
            }
            else
            {
                ShaderInstance.SelectTechnique("Emit");
            }




            // PARTICLECOUNT here is the system's ParticleCount, not EmittedCount as in the
            // behaviours and colliders. PARTICLEOFFSET is its CurrentEmitOffset.
            ShaderInstance.SetBySemantic("PARTICLEOFFSET", particles.CurrentEmitOffset);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.ParticleCount);
            ShaderInstance.SetBySemantic("EMITTERCOUNT", Properties.Count);
            ShaderInstance.SetBySemantic("EMITPOSITIONBUFFER", pos.ShaderView);
            ShaderInstance.SetBySemantic("EMITVELOCITYBUFFER", vel.ShaderView);
            ShaderInstance.SetBySemantic("RWINITIALPOSITIONBUFFER", particles.InitialPositionBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);

            // Groups of 8 threads, rounded up: the default Count of 32 gives 4 groups, and 33
            // would give 5.
            int numParticleBlocks = (Properties.Count + (8 - 1)) / 8;

            ShaderInstance.ApplyPass(context);
            context.Context.Dispatch(numParticleBlocks, 1, 1);
            context.CleanUpCS();

            // Reports Count as the number of particles emitted, unconditionally on every call.
            return Properties.Count;

        }
    }
}
