using EvveTo;
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API.DX11;
using FlareTic.Core.DX11.Utils;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// A node that creates an EvveTo particle effect (an emitter or a behaviour), initializes it,
    /// turns its properties into parameters and hands the effect on its output pin.
    /// </summary>
    public abstract class ParticleEffectNode<TObject, TInterface> : ISceneGraphNodeInstance
        where TObject : IParticleEffectObject, TInterface, new()
    {
        private readonly string pinName;

        protected ParticleEffectNode(RenderDevice device, string pinName)
        {
            this.pinName = pinName;
            this.Effect = new TObject();
            this.Effect.Initialize(device, ShaderManager.Instance);
        }

        protected TObject Effect { get; private set; }

        public virtual void AssignContainer(ISceneGraphNodeContainer container)
        {
            this.RegisterParameters(container);
            container.CreateSource<TInterface>(this.pinName).Value = this.Effect;
        }

        /// <summary>
        /// Registers the effect's properties object (through RegisterEvveToProperties).
        /// </summary>
        protected abstract void RegisterParameters(ISceneGraphNodeContainer container);

        /// <summary>
        /// EvveTo property bags carry EvveTo's own Ignore and PropertyName attributes, which the
        /// container does not know: they decide here what is skipped and how a parameter is named.
        /// A behaviour's Enabled decides through UpdateProperties whether the system applies it.
        /// </summary>
        protected void RegisterEvveToProperties<T>(ISceneGraphNodeContainer container, T properties)
        {
            container.RegisterProperties(properties, p => p.EvveToAllowProperty(), p => p.EvveToName());
            var behaviour = properties as ParticleBehaviourProperties;
            if (behaviour != null)
                this.Effect.UpdateProperties = () => behaviour.Enabled;
        }

        /// <summary>
        /// The particle system runs the effect; the node itself has nothing to do each frame.
        /// </summary>
        public virtual void Evaluate()
        {
        }

        public void Dispose()
        {
            this.Effect.Dispose();
        }
    }
}
