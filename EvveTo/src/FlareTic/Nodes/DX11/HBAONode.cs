// Stand-in for a renderer part (HBAO ambient occlusion post effect): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11
{
    [SceneGraphNode(Name = "HBAO", Category = "Post Processing", SystemName = "flt.dx11.sg.post.hbao")]
    public class HBAONode : ISceneGraphNodeInstance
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
