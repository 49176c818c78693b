// Stand-in for a renderer part (FXAA anti-aliasing post effect): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11
{
    [SceneGraphNode(Name = "FXAA", Category = "Post Processing", SystemName = "flt.dx11.sg.post.fxaa")]
    public class FXAANode : ISceneGraphNodeInstance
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
