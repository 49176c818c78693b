// Stand-in for a renderer part (particles drawn as splines): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Materials
{
    [SceneGraphNode(Name = "As Spline", Category = "Splines", SystemName = "flt.dx11.sg.spl.asspline")]
    public class SplineParticleNode : ISceneGraphNodeInstance
    {
        public void AssignContainer(ISceneGraphNodeContainer container)
        {
        }

        public void Evaluate()
        {
        }

        public void Dispose()
        {
        }
    }
}
