using EvveTo.Particles;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using FlareTic.API.DX11;
using FlareTic.DX11.Nodes;
using FlareTic.Graph.Interface;

namespace FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours
{
    /// <summary>
    /// Hands an EvveTo AgeSizeCurve on its "Behaviour" pin. The size curve comes from the "Curve" pin;
    /// unconnected, the curve is null and the behaviour does nothing.
    /// </summary>
    [SceneGraphNode(Name = "Age Size Curve", Category = "Particles", SystemName = "flt.dx11.sg.particles.fx.agesizecurve")]
    public class AgeSizeCurveNode : ParticleEffectNode<AgeSizeCurve, IParticleBehaviourObject>
    {
        private GenericDataSinkPin<DX11Texture1D> curve;

        public AgeSizeCurveNode(RenderDevice device)
            : base(device, "Behaviour")
        {
        }

        public override void AssignContainer(ISceneGraphNodeContainer container)
        {
            base.AssignContainer(container);
            this.curve = container.CreateSink<DX11Texture1D>("Curve");
        }

        protected override void RegisterParameters(ISceneGraphNodeContainer container)
        {
            RegisterEvveToProperties(container, this.Effect.Properties);
        }

        public override void Evaluate()
        {
            this.Effect.Properties.Curve = this.curve.Value;
        }
    }
}
