/*
 * Offers the SphereEmitter as a node; its properties become parameters, filtered and named by
 * EvveTo's own attributes.
 */
using EvveTo.Particles;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Hands an EvveTo SphereEmitter on its "Emitter" pin.
    /// </summary>
    [SceneGraphNode(Name = "Random Sphere Emitter", Category = "Particles", SystemName = "flt.dx11.sg.particles.emit.sphere")]
    public class RandomSphereEmitterNode : ParticleEffectNode<SphereEmitter, IParticleEmitterObject>
    {
        public RandomSphereEmitterNode(RenderDevice device)
            : base(device, "Emitter")
        {
        }

        protected override void RegisterParameters(ISceneGraphNodeContainer container)
        {
            // T is inferred from the static type of Properties, and the container's
            // RegisterProperties reads the properties of that type.
            RegisterEvveToProperties(container, this.Effect.Properties);
        }
    }
}
