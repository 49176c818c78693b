/*
 * Defines per-frame compute behaviours that act on a particle system's GPU buffers, plus their
 * shared base class. Each behaviour names a shader from the "particles.compute.behaviours" group;
 * Initialize fetches it and then calls OnInitialize, which AgeBrownian uses to build its random
 * table. Apply binds particle buffers and property values by semantic, applies pass 0, dispatches
 * thread groups of 64 and calls CleanUpCS. Most behaviours skip their work when a needed curve
 * texture is missing or when the particle system has age or the written channel disabled. Each
 * subclass constructor creates default Properties.
 */
using System;
using SharpDX;
using FeralTic.DX11;
using FeralTic.DX11.Resources;

namespace EvveTo.Particles
{
    /// <summary>
    /// Holds the device, shader instance and settings shared by every behaviour. Subclasses supply
    /// ShaderName, the three capability flags and Apply.
    /// </summary>
    public abstract class AbstractParticleBehaviour<T> : IParticleBehaviourObject<T> where T : ParticleBehaviourProperties
    {
        /// <summary>
        /// Set by Initialize, and read by subclasses in OnInitialize to create their own resources.
        /// </summary>
        protected RenderDevice device;
        protected abstract string ShaderName { get; }
        private T properties;
        private Func<bool> updateProperties;
        private EffectInstance instance;

        /// <summary>
        /// Every subclass here returns a constant for these flags. The ones returning true for
        /// PreCollide are exactly those that write a force buffer.
        /// </summary>
        public abstract bool AllowInPlace { get; }

        public abstract bool PreCollide { get; }

        /// <summary>
        /// Only AgeGravity and AgeBrownian return true, and they are the ones that read Rotate to
        /// pick rotation buffers.
        /// </summary>
        public abstract bool AllowRotate { get; }

        public T Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public Func<bool> UpdateProperties
        {
            get { return updateProperties; }
            set { updateProperties = value; }
        }

        protected EffectInstance ShaderInstance
        {
            get { return instance; }
            private set { instance = value; }
        }

        protected virtual void OnInitialize() { }
        protected virtual void OnDispose() { }

        /// <summary>
        /// Each override binds its inputs and dispatches its shader on the given context. It needs
        /// Initialize to have run, because ShaderInstance is assigned there.
        /// </summary>
        public abstract void Apply(RenderContext context, ParticleSystem particles);

        /// <summary>
        /// The device is stored before OnInitialize so that a subclass can allocate with it, as
        /// AgeBrownian does.
        /// </summary>
        public void Initialize(RenderDevice device, IShaderManager shaderManager)
        {
            this.device = device;

            //get the shader object
            ShaderElement element = new ShaderElement("particles.compute.behaviours", this.ShaderName);
            this.ShaderInstance = shaderManager.GetShaderInstance(device, element);

            OnInitialize();
        }

        /// <summary>
        /// True only when the class allows rotation and the user's settings ask for it. For
        /// example, AgeColorizer always yields false whatever Properties.AllowRotate holds.
        /// </summary>
        protected bool Rotate
        {
            get
            {
                if (AllowRotate == false)
                    return false;
                return this.Properties.AllowRotate;
            }
        }


        /// <summary>
        /// The null check covers a behaviour disposed without Initialize. OnDispose still runs, so
        /// subclass resources are released either way.
        /// </summary>
        public void Dispose()
        {
            if (this.ShaderInstance != null)
                this.ShaderInstance.Dispose();
            OnDispose();
        }
    }


    /// <summary>
    /// Colours particles by age: the age buffer, a 1D curve texture and Speed go to the
    /// AgeColorizer shader, which writes the colour buffer.
    /// </summary>
    public class AgeColorizer : AbstractParticleBehaviour<AgeColorizer.AgeColorProperties>
    {
        public class AgeColorProperties : ParticleBehaviourProperties
        {
            private float speed;
            private DX11Texture1D colorCurve;

            public float Speed
            {
                get { return speed; }
                set { speed = value; }
            }

            [Ignore]
            public DX11Texture1D Curve
            {
                get { return colorCurve; }
                set { colorCurve = value; }
            }

            public AgeColorProperties()
            {
                // Speed defaults to 1. Curve starts null, so Apply does nothing until a texture is
                // assigned.
                this.Speed = 1.0f;
            }
        }

        protected override string ShaderName
        {
            get { return "AgeColorizer"; }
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


        public AgeColorizer()
        {
            // Each behaviour creates its own default settings, so Properties starts non-null.
            this.Properties = new AgeColorProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // The behaviour needs a colour channel to write and a curve to sample. If either is
            // missing, the call ends before anything is bound.
            if (particles.Properties.EnableColor == false ||
                this.Properties.Curve == null)
                return;

            // Ages are read from AgeBuffer, so with age disabled there is nothing to look up.
            if (particles.Properties.EnableAge == false)
                return;

            ShaderInstance.SetBySemantic("RWCOLORBUFFER",particles.ColorBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT",particles.EmittedCount);
            ShaderInstance.SetBySemantic("AGEBUFFER", particles.AgeBuffer.ShaderView);
            ShaderInstance.SetBySemantic("COLORTEXTURE", Properties.Curve.ShaderView);
            ShaderInstance.SetBySemantic("AGESPEED", Properties.Speed);
            // Rounds up to whole groups of 64: 100 particles give (100+63)/64 = 2 groups, 64 give
            // 1, and 0 give 0.
            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            // Values are bound first, then the pass is applied and the dispatch issued. CleanUpCS
            // follows each dispatch in this file.
            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Writes the size buffer from particle age using two scalars and no curve texture. It is the
    /// one age-driven behaviour here that runs without a Curve.
    /// </summary>
    public class ParticleAgeGrow : AbstractParticleBehaviour<ParticleAgeGrow.ParticleAgeGrowProperties>
    {
        public class ParticleAgeGrowProperties : ParticleBehaviourProperties
        {
            private float ageSpeed;
            private float ageStrength;

            public float AgeSpeed
            {
                get { return ageSpeed; }
                set { ageSpeed = value; }
            }

            public float AgeStrength
            {
                get { return ageStrength; }
                set { ageStrength = value; }
            }

            public ParticleAgeGrowProperties()
            {
                // Both AgeSpeed and AgeStrength default to 1.
                this.AgeSpeed = 1;
                this.AgeStrength = 1;
            }
        }

        protected override string ShaderName
        {
            get { return "GrowAge"; }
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

        public ParticleAgeGrow()
        {
            Properties = new ParticleAgeGrowProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // Skips when either size or age is disabled, since it reads ages and writes sizes.
            if (particles.Properties.EnableSize == false ||

                particles.Properties.EnableAge == false)
                return;

            ShaderInstance.SetBySemantic("RWSIZEBUFFER", particles.SizeBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("AGEBUFFER", particles.AgeBuffer.ShaderView);
            ShaderInstance.SetBySemantic("AGESPEED", Properties.AgeSpeed);
            ShaderInstance.SetBySemantic("AGESTRENGTH", Properties.AgeStrength);
            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Same flow as AgeColorizer, but it writes the size buffer. The size curve is bound under the
    /// COLORTEXTURE semantic.
    /// </summary>
    public class AgeSizeCurve : AbstractParticleBehaviour<AgeSizeCurve.AgeSizeCurveProperties>
    {
        public class AgeSizeCurveProperties : ParticleBehaviourProperties
        {
            private float speed;
            private DX11Texture1D curve;

            public float Speed
            {
                get { return speed; }
                set { speed = value; }
            }

            [Ignore]
            public DX11Texture1D Curve
            {
                get { return curve; }
                set { curve = value; }
            }

            public AgeSizeCurveProperties()
            {
                this.Speed = 1.0f;
            }
        }

        protected override string ShaderName
        {
            get { return "AgeSizeCurve"; }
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


        public AgeSizeCurve()
        {
            this.Properties = new AgeSizeCurveProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // If there is no size channel or no curve, there is no work to do.
            if (particles.Properties.EnableSize == false ||
                this.Properties.Curve == null)
                return;

            if (particles.Properties.EnableAge == false)
                return;

            ShaderInstance.SetBySemantic("RWSIZEBUFFER", particles.SizeBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("AGEBUFFER", particles.AgeBuffer.ShaderView);
            ShaderInstance.SetBySemantic("COLORTEXTURE", Properties.Curve.ShaderView);
            ShaderInstance.SetBySemantic("AGESPEED", Properties.Speed);
            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Drives an age-weighted gravity term: the ApplyAccumulate technique writes into a force
    /// buffer, taking the curve, Speed, Gravity and the frame's DeltaTime as inputs.
    /// </summary>
    public class AgeGravity : AbstractParticleBehaviour<AgeGravity.AgeGravityProperties>
    {
        public class AgeGravityProperties : ParticleBehaviourProperties
        {
            private Vector3 gravity;
            private float speed;
            private DX11Texture1D curve;

            public Vector3 Gravity
            {
                get { return gravity; }
                set { gravity = value; }
            }

            public float Speed
            {
                get { return speed; }
                set { speed = value; }
            }

            [Ignore]
            public DX11Texture1D Curve
            {
                get { return curve; }
                set { curve = value; }
            }

            public AgeGravityProperties()
            {
                // Default gravity points down the y axis with magnitude 0.098, and Speed defaults
                // to 1.
                this.Gravity = new Vector3(0, -0.098f, 0);
                this.Speed = 1.0f;
            }
        }

        protected override string ShaderName
        {
            get { return "AgeGravity"; }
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

        public AgeGravity()
        {
            this.Properties = new AgeGravityProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            if (Properties.Curve == null)
                return;

            if (particles.Properties.EnableAge == false)
                return;

            // The technique is selected on every call, before any binding.
            ShaderInstance.SelectTechnique("ApplyAccumulate");

            // Rotate picks the target: RotationForceBuffer when both flags allow rotation,
            // otherwise ForceBuffer. Only one of the two is bound per call.
            if (this.Rotate)
            {
                ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.RotationForceBuffer.UnorderedView);
            }
            else
            {
                ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            }

            ShaderInstance.SetBySemantic("AGEBUFFER", particles.AgeBuffer.ShaderView);
            ShaderInstance.SetBySemantic("COLORTEXTURE", Properties.Curve.ShaderView);
            ShaderInstance.SetBySemantic("AGESPEED", Properties.Speed);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("GRAVITY", Properties.Gravity);
            // DeltaTime is taken from the particle system on each call, so the shader sees the
            // current frame's step.
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);

            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Adds random age-weighted motion. The shader gets a force buffer and a velocity buffer, the
    /// curve, Strength, and a GPU table of random vectors built in OnInitialize.
    /// </summary>
    public class AgeBrownian : AbstractParticleBehaviour<AgeBrownian.BrownianProperties>
    {
        public class BrownianProperties : ParticleBehaviourProperties
        {
            private Vector3 strength;
            private float speed;
            private DX11Texture1D curve;


            public Vector3 Strength
            {
                get { return strength; }
                set { strength = value; }
            }

            public float Speed
            {
                get { return speed; }
                set { speed = value; }
            }

            [Ignore]
            public DX11Texture1D Curve
            {
                get { return curve; }
                set { curve = value; }
            }

            public BrownianProperties()
            {
                // Strength defaults to 0.001 on each axis, and Speed defaults to 1.
                this.Strength = new Vector3(0.001f);
                this.Speed = 1.0f;
            }
        }

        protected override string ShaderName
        {
            get { return "BrownianAge"; }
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
        /// Created in OnInitialize and released in OnDispose. Apply reads it, so Initialize must
        /// come first.
        /// </summary>
        private DX11StructuredBuffer randombuffer;

        /// <summary>
        /// This generator is unseeded, so the per-call table offset differs between runs, while the
        /// table itself, built from a fixed seed, does not.
        /// </summary>
        private Random r = new Random();

        public AgeBrownian()
        {
            this.Properties = new BrownianProperties();
        }


        /// <summary>
        /// Each component is NextDouble() minus 0.5, times width, so it lies in [-width/2,
        /// width/2). With width 1, a draw of 0.75 gives 0.25 and a draw of 0.1 gives -0.4.
        /// </summary>
        private static Vector3[] GenerateVector3(int count, int seed, float width)
        {
            Vector3[] result = new Vector3[count];

            //use seed for pseudo random
            Random rand = new Random(seed);

            // Each vector takes three consecutive draws in x, y, z order, so a given seed and
            // count always give the same table.
            for (int i = 0; i < count; i++)
            {
                float sx = Convert.ToSingle(rand.NextDouble()) - 0.5f;
                sx *= width;

                float sy = Convert.ToSingle(rand.NextDouble()) - 0.5f;
                sy *= width;

                float sz = Convert.ToSingle(rand.NextDouble()) - 0.5f;
                sz *= width;

                result[i] = new Vector3(sx, sy, sz);
            }

            return result;
        }

        protected override void OnInitialize()
        {
            // Builds 65536 vectors from seed 50 with width 1, so every component lies in [-0.5,
            // 0.5).
            Vector3[] data =
                GenerateVector3(65536, 50, 1.0f);

            // The table is uploaded once here, not per frame.
            this.randombuffer = DX11StructuredBuffer.CreateImmutable<Vector3>(device, data);
        }

        protected override void OnDispose()
        {
            if (this.randombuffer != null)
                this.randombuffer.Dispose();
        }


        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            if (Properties.Curve == null)
                return;

            if (particles.Properties.EnableAge == false)
                return;

            // The target selection matches AgeGravity, made twice. One Rotate value chooses both
            // the force and the velocity buffer, so rotation and linear buffers are not mixed in
            // one call.
            ShaderInstance.SelectTechnique("ApplyAccumulate");

            if (this.Rotate)
            {
                ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.RotationForceBuffer.UnorderedView);
            }
            else
            {
                ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            }

            if (this.Rotate)
            {
                ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.RotationVelocityBuffer.UnorderedView);
            }
            else
            {
                ShaderInstance.SetBySemantic("RWVELOCITYBUFFER", particles.VelocityBuffer.UnorderedView);
            }

            ShaderInstance.SetBySemantic("AGEBUFFER", particles.AgeBuffer.ShaderView);
            ShaderInstance.SetBySemantic("COLORTEXTURE", Properties.Curve.ShaderView);
            ShaderInstance.SetBySemantic("AGESPEED", Properties.Speed);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("STRENGTH", Properties.Strength);
            ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // The shader gets the table size and a start offset drawn fresh on each call.
            // Random.Next excludes its upper bound, so the offset ranges from 0 to 65535.
            ShaderInstance.SetBySemantic("RANDOMBUFFERCOUNT", this.randombuffer.ElementCount);
            ShaderInstance.SetBySemantic("RANDOMBUFFEROFFSET", r.Next(0, this.randombuffer.ElementCount));
            ShaderInstance.SetBySemantic("RANDOMBUFFER", this.randombuffer.ShaderView);

            // Sized on EmittedCount, not on the table size.
            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Rewrites positions from the stored initial positions using Time, MaxDistance and the curve.
    /// It checks only that a curve is set, not age or any channel flag.
    /// </summary>
    public class MorphOriginCurve : AbstractParticleBehaviour<MorphOriginCurve.MorphOriginCurveProperties>
    {
        public class MorphOriginCurveProperties : ParticleBehaviourProperties
        {
            private DX11Texture1D curve;
            private float time;
            private float maxDistance;

            public float Time
            {
                get { return time; }
                set { time = value; }
            }

            public float MaxDistance
            {
                get { return maxDistance; }
                set { maxDistance = value; }
            }

            [Ignore]
            public DX11Texture1D Curve
            {
                get { return curve; }
                set { curve = value; }
            }

            public MorphOriginCurveProperties()
            {
                this.Time = 0;
                // Time starts at 0 and MaxDistance at 100.
                this.MaxDistance = 100;
            }
        }

        protected override string ShaderName
        {
            get { return "MorphOriginTimer"; }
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

        public MorphOriginCurve()
        {
            this.Properties = new MorphOriginCurveProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            if (Properties.Curve == null)
                return;

            // Initial positions are bound for reading, and positions for writing.
            ShaderInstance.SetBySemantic("INITIALPOSITIONBUFFER", particles.InitialPositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("RWPOSITIONBUFFER", particles.PositionBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("TIME", Properties.Time);
            ShaderInstance.SetBySemantic("MAXDIST", Properties.MaxDistance);
            ShaderInstance.SetBySemantic("COLORTEXTURE", Properties.Curve.ShaderView);

            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Computes spring forces between pairs of particles from rest length, stiffness, damping, a
    /// velocity multiplier and a minimum distance. It always runs, with no flag or curve check.
    /// </summary>
    public class SpringPair : AbstractParticleBehaviour<SpringPair.SpringOriginProperties>
    {
        public class SpringOriginProperties : ParticleBehaviourProperties
        {
            private float velocityMul;
            private float restLength;
            private float stiffness;
            private float damping;
            private float minDistance;

            public float VelocityMul
            {
                get { return velocityMul; }
                set { velocityMul = value; }
            }

            public float RestLength
            {
                get { return restLength; }
                set { restLength = value; }
            }

            public float Stiffness
            {
                get { return stiffness; }
                set { stiffness = value; }
            }

            public float Damping
            {
                get { return damping; }
                set { damping = value; }
            }

            public float MinDistance
            {
                get { return minDistance; }
                set { minDistance = value; }
            }


            /// <summary>
            /// Defaults are rest length 1, stiffness 1, damping 0.5, minimum distance 0.01 and
            /// velocity multiplier 1.
            /// </summary>
            public SpringOriginProperties()
            {
                this.VelocityMul = 1.0f;
                this.RestLength = 1.0f;
                this.MinDistance = 0.01f;
                this.Stiffness = 1.0f;
                this.Damping = 0.5f;
            }
        }


        protected override string ShaderName
        {
            get { return "SpringPair"; }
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


        public SpringPair()
        {
            this.Properties = new SpringOriginProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // The shader gets the pair count, not the particle count. For example, 101 emitted
            // particles give 50 pairs, leaving the last particle out, and (50+63)/64 = 1 group.
            int count = particles.EmittedCount / 2;

            // Forces go to ForceBuffer only. Positions and velocities are bound as shader views
            // for reading.
            ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            ShaderInstance.SetBySemantic("PARTICLECOUNT", count);
            ShaderInstance.SetBySemantic("VELOCITYMUL", Properties.VelocityMul);
            ShaderInstance.SetBySemantic("RESTLENGTH", Properties.RestLength);
            ShaderInstance.SetBySemantic("STIFFNESS", Properties.Stiffness);
            ShaderInstance.SetBySemantic("DAMPING", Properties.Damping);
            ShaderInstance.SetBySemantic("MINIDISTANCE", Properties.MinDistance);

            int threadGroupCount = (count + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }

    /// <summary>
    /// Computes a per-particle spring force with the initial position bound next to position and
    /// velocity. It uses the same settings and defaults as SpringPair and also runs
    /// unconditionally.
    /// </summary>
    public class SpringOrigin : AbstractParticleBehaviour<SpringOrigin.SpringOriginProperties>
    {
        public class SpringOriginProperties : ParticleBehaviourProperties
        {
            private float velocityMul;
            private float restLength;
            private float stiffness;
            private float damping;
            private float minDistance;

            public float VelocityMul
            {
                get { return velocityMul; }
                set { velocityMul = value; }
            }

            public float RestLength
            {
                get { return restLength; }
                set { restLength = value; }
            }

            public float Stiffness
            {
                get { return stiffness; }
                set { stiffness = value; }
            }

            public float Damping
            {
                get { return damping; }
                set { damping = value; }
            }

            public float MinDistance
            {
                get { return minDistance; }
                set { minDistance = value; }
            }


            public SpringOriginProperties()
            {
                this.VelocityMul = 1.0f;
                this.RestLength = 1.0f;
                this.MinDistance = 0.01f;
                this.Stiffness = 1.0f;
                this.Damping = 0.5f;
            }
        }


        protected override string ShaderName
        {
            get { return "SpringOrigin"; }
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


        public SpringOrigin()
        {
            this.Properties = new SpringOriginProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
           
            ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            ShaderInstance.SetBySemantic("VELOCITYBUFFER", particles.VelocityBuffer.ShaderView);
            ShaderInstance.SetBySemantic("INITIALPOSITIONBUFFER", particles.InitialPositionBuffer.ShaderView);
            // Unlike SpringPair, it uses one thread per particle: the full EmittedCount is passed
            // and dispatched.
            ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            ShaderInstance.SetBySemantic("VELOCITYMUL", Properties.VelocityMul);
            ShaderInstance.SetBySemantic("RESTLENGTH", Properties.RestLength);
            ShaderInstance.SetBySemantic("STIFFNESS", Properties.Stiffness);
            ShaderInstance.SetBySemantic("DAMPING", Properties.Damping);
            ShaderInstance.SetBySemantic("MINIDISTANCE", Properties.MinDistance);

            // For example, 130 particles give (130+63)/64 = 3 groups.
            int threadGroupCount = (particles.EmittedCount + 63) / 64;

            ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(threadGroupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
