// Stand-in for a renderer part (predicated spline origin): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Materials
{
    [SceneGraphNode(Name = "Spline Origin Predicated", Category = "Splines", SystemName = "flt.dx11.sg.spl.cspredicated")]
    public class SplineOriginPredicatedNode : ISceneGraphNodeInstance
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
