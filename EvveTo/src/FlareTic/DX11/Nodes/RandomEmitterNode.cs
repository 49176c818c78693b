/*
 * Offers the PositionEmitter as an emitter node, which the particle system node takes on its
 * Emitter input.
 */
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Hands an EvveTo PositionEmitter on its "Emitter" pin.
    /// </summary>
    [SceneGraphNode(Name = "Random Emitter", Category = "Particles", SystemName = "flt.dx11.sg.particles.emit.random")]
    public class RandomEmitterNode : ParticleEffectNode<PositionEmitter, IParticleEmitterObject>
    {
        /// <summary>
        /// Emitter effects go out on an "Emitter" pin, and a particle system node reads one emitter
        /// from its sink of that name.
        /// </summary>
        public RandomEmitterNode(RenderDevice device)
            : base(device, "Emitter")
        {
        }

        protected override void RegisterParameters(ISceneGraphNodeContainer container)
        {
            RegisterEvveToProperties(container, this.Effect.Properties);
        }
    }
}
