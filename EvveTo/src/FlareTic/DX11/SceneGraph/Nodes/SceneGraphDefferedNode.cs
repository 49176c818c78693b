// Stand-in for a renderer part (deferred scene renderer): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Deferred", Category = "Rendering", SystemName = "flt.dx11.sg.deffered")]
    public class SceneGraphDefferedNode : ISceneGraphNodeInstance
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
