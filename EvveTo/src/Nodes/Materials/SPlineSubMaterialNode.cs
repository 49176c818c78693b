// Stand-in for a renderer part (spline sub-material): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Materials
{
    [SceneGraphNode(Name = "Spline Sub", Category = "Materials", SystemName = "flt.dx11.sg.dmat.splinesub")]
    public class SPlineSubMaterialNode : ISceneGraphNodeInstance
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
