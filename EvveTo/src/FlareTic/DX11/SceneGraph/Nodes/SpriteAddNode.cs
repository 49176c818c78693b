// Stand-in for a renderer part (additive sprite material): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Sprites", Category = "Materials", SystemName = "flt.dx11.sg.fmat.sprites")]
    public class SpriteAddNode : ISceneGraphNodeInstance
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
