/*
 * Offers the Brownian particle behaviour as a node; the base class creates and initializes the
 * effect, and this class chooses its pin and parameters.
 */
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Hands an EvveTo Brownian on its "Behaviour" pin.
    /// </summary>
    [SceneGraphNode(Name = "Brownian", Category = "Particles", SystemName = "flt.dx11.sg.particles.fx.brownian")]
    public class BrownianNode : ParticleEffectNode<Brownian, IParticleBehaviourObject>
    {
        public BrownianNode(RenderDevice device)
            : base(device, "Behaviour")
        {
        }

        /// <summary>
        /// Effect already exists here, because the base constructor made it before any container
        /// was assigned.
        /// </summary>
        protected override void RegisterParameters(ISceneGraphNodeContainer container)
        {
            RegisterEvveToProperties(container, this.Effect.Properties);
        }
    }
}
