using EvveTo;
using EvveTo.Modules.Particles;
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.Core.DX11.Utils;
using FlareTic.Graph.Interface;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Runs an EvveTo ParticleSystem: its properties are the node's parameters, one emitter and two
    /// behaviours come in on pins, and every frame the system is updated by the time since the
    /// previous frame and handed on the "Particles" pin.
    /// </summary>
    [SceneGraphNode(Name = "Particle System", Category = "Particles", SystemName = "flt.dx11.sg.particles.system")]
    public class ParticleSystemNode : ISceneGraphNodeInstance
    {
        private readonly RenderContext context;
        private readonly ParticleSystem particles;
        private readonly ParticleSystemProperties properties = new ParticleSystemProperties();

        private IFlareContext flareContext;
        private GenericDataSinkPin<IParticleEmitterObject> emitterIn;
        private GenericDataSinkPin<IParticleBehaviourObject> behaviourIn;
        private GenericDataSinkPin<IParticleBehaviourObject> behaviour2In;

        // What is registered with the particle system now.
        private IParticleEmitterObject emitter;
        private IParticleBehaviourObject behaviour;
        private IParticleBehaviourObject behaviour2;

        private bool reset = true;
        private float? previousTime;

        public ParticleSystemNode(RenderDevice device, RenderContext context)
        {
            this.context = context;
            this.particles = new ParticleSystem(device, ShaderManager.Instance);
            this.properties.PropertyChanged += (s, e) => this.reset = true;
        }

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            this.flareContext = container.Context;
            container.RegisterProperties(this.properties, p => p.EvveToAllowProperty(), p => p.EvveToName());

            this.emitterIn = container.CreateSink<IParticleEmitterObject>("Emitter");
            this.behaviourIn = container.CreateSink<IParticleBehaviourObject>("Behaviour");
            this.behaviour2In = container.CreateSink<IParticleBehaviourObject>("Behaviour 2");
            container.CreateSource<ParticleSystem>("Particles").Value = this.particles;
        }

        /// <summary>
        /// Resets the system on the first frame and after any property change (buffers are
        /// reallocated and the emit counters restart), then updates it. The first frame has no
        /// previous time, so it updates by 0 seconds: particles are emitted but do not move yet.
        /// </summary>
        public void Evaluate()
        {
            if (this.reset)
            {
                this.particles.Reset(this.properties);
                this.reset = false;
            }

            this.UpdateEffectors();

            float time = this.flareContext.CurrentTime;
            float dt = this.previousTime.HasValue ? time - this.previousTime.Value : 0f;
            this.previousTime = time;

            this.particles.Update(this.context, dt);
        }

        /// <summary>
        /// When a pin brings another effect than last frame (or none), all effects are registered
        /// anew, so a disconnected or replaced one no longer runs. Behaviours run in pin order.
        /// </summary>
        private void UpdateEffectors()
        {
            var e = this.emitterIn.Value;
            var b = this.behaviourIn.Value;
            var b2 = this.behaviour2In.Value;

            if (e == this.emitter && b == this.behaviour && b2 == this.behaviour2)
            {
                return;
            }

            this.particles.ClearEffectors();
            if (e != null) this.particles.RegisterEmitter(e);
            if (b != null) this.particles.RegisterBehaviour(b);
            if (b2 != null) this.particles.RegisterBehaviour(b2);

            this.emitter = e;
            this.behaviour = b;
            this.behaviour2 = b2;
        }

        /// <summary>
        /// Releases the particle system's buffers and shaders. The effects belong to their own
        /// nodes.
        /// </summary>
        public void Dispose()
        {
            this.particles.Dispose();
        }
    }
}
