/*
 * Offers the Gravity particle behaviour as a node, sharing all its work with the other effect
 * nodes through the base class.
 */
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Hands an EvveTo Gravity on its "Behaviour" pin.
    /// </summary>
    [SceneGraphNode(Name = "Gravity", Category = "Particles", SystemName = "flt.dx11.sg.particles.fx.gravity")]
    public class GravityNode : ParticleEffectNode<Gravity, IParticleBehaviourObject>
    {
        public GravityNode(RenderDevice device)
            : base(device, "Behaviour")
        {
        }

        protected override void RegisterParameters(ISceneGraphNodeContainer container)
        {
            // AssignContainer calls this before it makes the pin, so the parameters exist before
            // the effect is handed on.
            RegisterEvveToProperties(container, this.Effect.Properties);
        }
    }
}
