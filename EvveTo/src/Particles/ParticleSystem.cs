/*
 * Drives a GPU particle simulation by dispatching compute passes over the buffers of a
 * ParticleDataStore. Reset allocates the store and a per-particle collision buffer, then rebuilds
 * the main shader with macros for the enabled attributes. Reset has to run before Update, because
 * until then no store exists. Each Update runs the registered emitters, an optional grid hash,
 * behaviours, colliders and an integration pass in a fixed order, all on the same buffers.
 * Emission treats the buffers as a ring: CurrentEmitOffset wraps at ParticleCount, while
 * EmittedCount grows up to ParticleCount and limits how many particles the later passes process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using EvveTo.Modules.Particles;
using SharpDX;


namespace EvveTo.Particles
{
    public class ParticleSystem
    {
        /// <summary>
        /// Main compute effect. Its technique is switched before each dispatch (ClearForces,
        /// ApplyForces, ResetCollisionBuffer, IntegrateCollider or IntegrateForce).
        /// </summary>
        private FeralTic.DX11.EffectInstance shader;
        /// <summary>
        /// Separate effect using the AgeResetter entry. It is created once in the constructor and
        /// Reset does not rebuild it.
        /// </summary>
        private FeralTic.DX11.EffectInstance resetAge;
        private RenderDevice device;
        private IShaderManager shaderManager;

        private ParticleSystemProperties properties;
        public ParticleSystemProperties Properties
        {
            get { return properties; }
        }

        public int ParticleCount
        {
            get { return properties.ParticleCount; }
        }

        /// <summary>
        /// Number of slots holding live particles, capped at ParticleCount. Integrate and
        /// ApplyForces process only this many.
        /// </summary>
        public int EmittedCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Index where the next emission begins, kept modulo ParticleCount.
        /// </summary>
        public int CurrentEmitOffset
        {
            get;
            private set;
        }

        /// <summary>
        /// When false, emitters run at the start of Update and their particles are integrated in
        /// that same frame. When true, emitters run at the end of Update and their particles are
        /// first integrated in the next frame.
        /// </summary>
        public bool EmitLast
        {
            get;
            set;
        }

        private ParticleDataStore particleData;



        /// <summary>
        /// Its VertexCount is set to EmittedCount after every emission, so DefaultNull, which uses
        /// this drawer, follows the number of live particles.
        /// </summary>
        private DX11NullDrawer nulldrawer;




        public IDxUnorderedResource InitialPositionBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.InitialPosition);
            }
        }

        public IDxUnorderedResource PositionBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Position);
            }
        }

        /// <summary>
        /// This and the normals, color, age, size, emitter-ID, misc and rotation velocity/force
        /// properties throw KeyNotFoundException when the matching flag was off at the last Reset,
        /// because the store never allocated those buffers.
        /// </summary>
        public IDxUnorderedResource RotationBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Rotation);
            }
        }

        public IDxUnorderedResource VelocityBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Velocity);
            }
        }


        public IDxUnorderedResource RotationVelocityBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.RotationVelocity);
            }
        }

        public IDxUnorderedResource ForceBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Force);
            }
        }

        public IDxUnorderedResource RotationForceBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.RotationForce);
            }
        }

        public IDxUnorderedResource NormalsBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Normals);
            }
        }

        public IDxUnorderedResource ColorBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Color);
            }
        }


        public IDxUnorderedResource AgeBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Age);
            }
        }

        public IDxUnorderedResource SizeBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Size);
            }
        }


        public IDxUnorderedResource EmitterIDBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.EmitterID);
            }
        }

        public IDxUnorderedResource MiscBuffer
        {
            get
            {
                return particleData.GetBuffer(ParticleAttribute.Misc);
            }
        }

        /// <summary>
        /// One Vector4 per particle. It is recreated by Reset together with the data store, cleared
        /// on the first Update after that, and passed to every collider.
        /// </summary>
        private DX11StructuredBuffer CollisionBuffer
        {
            get;
            set;
        }


        public DX11NullGeometry DefaultNull
        {
            get;
            private set;
        }

        public float DeltaTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Optional. When set, it is applied to the position buffer in each Update before any
        /// behaviour runs.
        /// </summary>
        private IGridHashObject gridhash;
        public IGridHashObject GridHash
        {
            get
            {
                return gridhash;
            }
            set
            {
                gridhash = value;
            }
        }

        /// <summary>
        /// Effectors run in registration order. An object registered twice runs twice, and
        /// List.Remove drops only its first occurrence.
        /// </summary>
        private List<IParticleEmitterObject> emmitters = new List<IParticleEmitterObject>();
        private List<IParticleBehaviourObject> behaviours = new List<IParticleBehaviourObject>();
        private List<IParticleColliderObject> colliders = new List<IParticleColliderObject>();

        public IParticleDataStore Data
        {
            get { return particleData; }
        }

        public void ClearEffectors()
        {
            emmitters.Clear();
            behaviours.Clear();
            colliders.Clear();
        }


        /// <summary>
        /// Reset sets this again, so the first Update after each Reset clears the collision and
        /// force buffers before any other pass uses them.
        /// </summary>
        private bool first = true;

        /// <summary>
        /// Creates the null geometry and both effects. The main effect built here has no macros and
        /// is replaced at the next Reset, and no particle buffers exist until Reset is called.
        /// </summary>
        public ParticleSystem(RenderDevice device, IShaderManager shadermanager)
        {
            this.device = device;
            this.shaderManager = shadermanager;

            DefaultNull = new DX11NullGeometry(device);
            nulldrawer = new DX11NullDrawer();


            DefaultNull.AssignDrawer(nulldrawer);

            var element = new ShaderElement("particles.compute", "ParticleSystemMain", null);

            this.shader = shaderManager.GetShaderInstance(device, element);

            var elementreset = new ShaderElement("particles.compute", "AgeResetter", null);

            this.resetAge = shadermanager.GetShaderInstance(device, elementreset);

        }

        public void RegisterEmitter(IParticleEmitterObject emitter)
        {
            emmitters.Add(emitter);
        }

        public void UnRegisterEmitter(IParticleEmitterObject emitter)
        {
            emmitters.Remove(emitter);
        }

        public void RegisterBehaviour(IParticleBehaviourObject behaviour)
        {
            behaviours.Add(behaviour);
        }

        public void UnRegisterBehaviour(IParticleBehaviourObject behaviour)
        {
            behaviours.Remove(behaviour);
        }

        public void RegisterCollider(IParticleColliderObject collider)
        {
            colliders.Add(collider);
        }

        public void UnRegisterCollider(IParticleColliderObject collider)
        {
            colliders.Remove(collider);
        }

        public void ResetEmitCount()
        {
            EmittedCount = 0;
            CurrentEmitOffset = 0;
        }

        /// <summary>
        /// Advances the ring. With ParticleCount 65536, offset 65000 and EmittedCount 65000,
        /// emitting 1000 gives offset 66000 % 65536 = 464 and EmittedCount min(65536, 66000) =
        /// 65536. The checked blocks make an int overflow throw OverflowException.
        /// </summary>
        private void Emit(int count)
        {
            CurrentEmitOffset = checked(CurrentEmitOffset + count);
            CurrentEmitOffset %= ParticleCount;
            EmittedCount = checked(EmittedCount + count);
            EmittedCount = Math.Min(ParticleCount, EmittedCount);
            nulldrawer.VertexCount = EmittedCount;
        }

        /// <summary>
        /// Rebuilds everything that is sized from properties. The counters return to 0, the old
        /// buffers are disposed before new ones are made, and the main shader is rebuilt so its
        /// macros follow the age and rotation flags. The properties object is kept by reference, so
        /// ParticleCount reads from it from now on.
        /// </summary>
        public void Reset(ParticleSystemProperties properties)
        {

            this.EmittedCount = 0;
            this.CurrentEmitOffset = 0;

            this.properties = properties;

            // CollisionBuffer is always created together with particleData, so this one check
            // covers both. On the first call neither exists yet.
            if (particleData != null)
            {
                particleData.Dispose();
                this.CollisionBuffer.Dispose();
            }
            this.particleData = new ParticleDataStore(device, properties);


            CollisionBuffer = DX11StructuredBuffer.CreateWriteable<Vector4>(device, properties.ParticleCount);
            first = true;

            if (this.shader != null)
            {
                this.shader.Dispose();
            }

            // Macros are added only for age and rotation. Color, size, normals and the other
            // optional attributes add none.
            var macroList = new List<SharpDX.Direct3D.ShaderMacro>();

            if (this.properties.EnableAge)
            {
                macroList.Add(new SharpDX.Direct3D.ShaderMacro("ENABLE_AGE", "1"));
            }

            if (this.properties.EnableRotation)
            {
                macroList.Add(new SharpDX.Direct3D.ShaderMacro("ENABLE_ROTATION", "1"));
            }

            var element = new ShaderElement("particles.compute", "ParticleSystemMain", macroList.ToArray());

            this.shader = shaderManager.GetShaderInstance(device, element);

        }

        /// <summary>
        /// Dispatches over all ParticleCount slots, not only the emitted ones. Update calls this
        /// only on the first frame after Reset.
        /// </summary>
        private void ClearForces(RenderContext context)
        {
            shader.SelectTechnique("ClearForces");
            shader.SetBySemantic("RWFORCEBUFFER", Data.ForceUAV());

            if (this.properties.EnableRotation)
            {
                shader.SetBySemantic("RWROTATIONFORCEBUFFER", RotationForceBuffer.UnorderedView);
            }

            shader.ApplyPass(context, 0);

            // One group per 64 particles, rounded up: 65536 gives 65599 / 64 = 1024 groups, and
            // 100 gives 163 / 64 = 2. The checked applies to the addition only; the other
            // dispatches use the same formula.
            int groups = checked(ParticleCount + 63) / 64;
            context.Context.Dispatch(groups, 1, 1);
            context.CleanUpCS();
        }

        /// <summary>
        /// Called only when at least one collider is registered, before the colliders run. It
        /// dispatches over EmittedCount, so with no emitted particles no groups run.
        /// </summary>
        private void ApplyForces(RenderContext context)
        {
            shader.SelectTechnique("ApplyForces");
            shader.SetBySemantic("RWFORCEBUFFER", ForceBuffer.UnorderedView);
            shader.SetBySemantic("RWVELOCITYBUFFER", VelocityBuffer.UnorderedView);

            if (this.properties.EnableRotation)
            {
                shader.SetBySemantic("RWROTATIONFORCEBUFFER", RotationForceBuffer.UnorderedView);
                shader.SetBySemantic("RWROTATIONVELOCITYBUFFER", RotationVelocityBuffer.UnorderedView);
            }
            
            shader.ApplyPass(context, 0);
            
            int groups = checked(EmittedCount + 63) / 64;
            context.Context.Dispatch(groups, 1, 1);
            context.CleanUpCS();
        }

        private void ClearCollisionBuffer(RenderContext context)
        {
            shader.SelectTechnique("ResetCollisionBuffer");
            shader.SetBySemantic("RWCOLLISIONBUFFER", CollisionBuffer.UnorderedView);

            shader.ApplyPass(context, 0);

            int groups = checked(ParticleCount + 63) / 64;
            context.Context.Dispatch(groups, 1, 1);
            context.CleanUpCS();
        }

        /// <summary>
        /// Passes the start offset of this frame's emission, the total ParticleCount and the number
        /// just emitted. The dispatch size follows count, so a count of 0 runs no groups.
        /// </summary>
        private void ClearAgeBuffer(RenderContext context, int offset, int count)
        {
            resetAge.SetBySemantic("PARTICLEOFFSET", offset);
            resetAge.SetBySemantic("PARTICLECOUNT", ParticleCount);
            resetAge.SetBySemantic("EMITTERCOUNT", count);
            resetAge.SetBySemantic("RWAGEBUFFER", AgeBuffer.UnorderedView);
            resetAge.ApplyPass(context, 0);

            int groups = checked(count + 63) / 64;
            context.Context.Dispatch(groups, 1, 1);
            context.CleanUpCS();
        }

        /// <summary>
        /// The collider technique binds the collision buffer instead of the force buffer. Both
        /// variants then share the age, rotation, count, time-step and position bindings set below.
        /// DeltaTime keeps the step of the latest call, which later behaviours can read through the
        /// system passed to them.
        /// </summary>
        private void Integrate(RenderContext context, float dt)
        {
            this.DeltaTime = dt;

            if (colliders.Count > 0)
            {
                shader.SelectTechnique("IntegrateCollider");
                shader.SetBySemantic("RWCOLLISIONBUFFER", CollisionBuffer.UnorderedView);
                shader.SetBySemantic("RWVELOCITYBUFFER", VelocityBuffer.UnorderedView);
                if (this.properties.EnableRotation)
                {
                    shader.SetBySemantic("RWROTATIONVELOCITYBUFFER", RotationVelocityBuffer.UnorderedView);
                }

            }
            else
            {
                shader.SelectTechnique("IntegrateForce");
                shader.SetBySemantic("RWVELOCITYBUFFER", VelocityBuffer.UnorderedView);
                shader.SetBySemantic("RWFORCEBUFFER", ForceBuffer.UnorderedView);

                if (this.properties.EnableRotation)
                {
                    shader.SetBySemantic("RWROTATIONVELOCITYBUFFER", RotationVelocityBuffer.UnorderedView);
                    shader.SetBySemantic("RWROTATIONFORCEBUFFER", RotationForceBuffer.UnorderedView);
                }
            }

            if (this.properties.EnableAge)
            {
                shader.SetBySemantic("RWAGEBUFFER", AgeBuffer.UnorderedView);
            }

            if (this.properties.EnableRotation)
            {
                shader.SetBySemantic("RWROTATIONBUFFER", RotationBuffer.UnorderedView);
            }

            // The shader receives the live count rather than the buffer capacity.
            shader.SetBySemantic("PARTICLECOUNT", EmittedCount);
            shader.SetBySemantic("DELTATIME", dt);
            shader.SetBySemantic("RWPOSITIONBUFFER", PositionBuffer.UnorderedView);

            shader.ApplyPass(context, 0);
            int groups = checked(EmittedCount + 63) / 64;
            context.Context.Dispatch(groups, 1, 1);
            context.CleanUpCS();
        }

        /// <summary>
        /// Runs in a fixed order each frame: first-frame clears, emission unless EmitLast, grid
        /// hash, pre-collide behaviours, force application and colliders when any collider exists,
        /// integration, post-collide behaviours, then emission if EmitLast. A behaviour or collider
        /// is skipped for the frame when its UpdateProperties returns false.
        /// </summary>
        public void Update(RenderContext context, float dt)
        {
            if (first)
            {
                ClearCollisionBuffer(context);
                ClearForces(context);
                first = false;
            }

            if (!EmitLast)
            {
                ProcessEmit(context);
            }

            if (gridhash != null)
            {
                // The grid hash receives both the buffer capacity and the live count.
                gridhash.Apply(context, PositionBuffer, properties.ParticleCount, EmittedCount);
            }

            foreach (IParticleBehaviourObject b in behaviours)
            {
                if (b.PreCollide)
                {
                    var update = true;
                    if (b.UpdateProperties != null)
                    {
                        update = b.UpdateProperties();
                    }
                    if (update)
                    {
                        b.Apply(context, this);
                    }
                }
            }

            if (colliders.Count > 0)
            {
                ApplyForces(context);
            }

            foreach (IParticleColliderObject c in this.colliders)
            {
                var update = true;
                if (c.UpdateProperties != null)
                {
                    update = c.UpdateProperties();
                }

                if (update)
                {
                    c.Apply(context, this, this.CollisionBuffer);
                }
            }
            
            Integrate(context, dt);

            foreach (IParticleBehaviourObject b in behaviours)
            {
                if (!b.PreCollide)
                {
                    var update = true;
                    if (b.UpdateProperties != null)
                    {
                        update = b.UpdateProperties();
                    }

                    if (update)
                    {
                        b.Apply(context, this);
                    }
                }
            }

            if (EmitLast)
            {
                ProcessEmit(context);
            }
        }

        /// <summary>
        /// The offset is captured before any emitter runs, because Emit advances CurrentEmitOffset.
        /// The age reset then starts where this frame's emission began and covers the sum of all
        /// emitters' counts. Emitters run even when UpdateProperties returns false, since its
        /// result is not used here.
        /// </summary>
        private void ProcessEmit(RenderContext context)
        {
            var offset = CurrentEmitOffset;
            int emittedParticles = 0;
            foreach (IParticleEmitterObject e in emmitters)
            {
                if (e.UpdateProperties != null)
                {
                    e.UpdateProperties();
                }

                int emitcount = e.Emit(context, this);
                // The offset moves after each emitter, so every later emitter is called with
                // CurrentEmitOffset already past the earlier ones' particles.
                Emit(emitcount);
                emittedParticles = checked(emittedParticles + emitcount);
            }

            if (this.properties.EnableAge)
            {
                ClearAgeBuffer(context, offset, emittedParticles);
            }
        }

        /// <summary>
        /// Releases the GPU buffers and shader instances. particleData is nulled so that a
        /// repeated call skips the store.
        /// </summary>
        public void Dispose()
        {
            this.shader.Dispose();
            this.resetAge.Dispose();

            if (particleData != null)
            {
                particleData.Dispose();
                particleData = null;
            }

            // Null when Reset was never called.
            if (CollisionBuffer != null)
            {
                CollisionBuffer.Dispose();
            }
        }
    }

}
