// Stand-in for a renderer part (render state): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Render State", Category = "Rendering", SystemName = "flt.dx11.sg.renderstate")]
    public class RenderStateNode : ISceneGraphNodeInstance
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
