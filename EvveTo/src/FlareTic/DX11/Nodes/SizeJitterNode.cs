/*
 * Offers the SizeJitter particle behaviour as a node, which a particle system node can take on
 * either of its behaviour inputs.
 */
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Hands an EvveTo SizeJitter on its "Behaviour" pin.
    /// </summary>
    [SceneGraphNode(Name = "Size Jitter", Category = "Particles", SystemName = "flt.dx11.sg.particles.fx.sizejitter")]
    public class SizeJitterNode : ParticleEffectNode<SizeJitter, IParticleBehaviourObject>
    {
        /// <summary>
        /// The base class disposes the effect together with this node, because the particle system
        /// node does not dispose the effects it runs.
        /// </summary>
        public SizeJitterNode(RenderDevice device)
            : base(device, "Behaviour")
        {
        }

        protected override void RegisterParameters(ISceneGraphNodeContainer container)
        {
            RegisterEvveToProperties(container, this.Effect.Properties);
        }
    }
}
