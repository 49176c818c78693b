// Stand-in for a renderer part (sprite material): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Materials
{
    [SceneGraphNode(Name = "Sprite", Category = "Materials", SystemName = "flt.dx11.sg.dmat.sprite")]
    public class SpriteMaterialNode : ISceneGraphNodeInstance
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
