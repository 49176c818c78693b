// Stand-in for a renderer part (tone mapping post effect): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11
{
    [SceneGraphNode(Name = "ToneMap", Category = "Post Processing", SystemName = "flt.dx11.sg.post.tonemap")]
    public class ToneMapNode : ISceneGraphNodeInstance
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
