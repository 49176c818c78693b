// Stand-in for a renderer part (spline material): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Materials
{
    [SceneGraphNode(Name = "Spline", Category = "Materials", SystemName = "flt.dx11.sg.dmat.spline")]
    public class SPlineMaterialNode : ISceneGraphNodeInstance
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
