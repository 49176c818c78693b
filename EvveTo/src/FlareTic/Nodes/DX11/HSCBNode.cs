// Stand-in for a renderer part (hue, saturation, contrast and brightness post effect): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11
{
    [SceneGraphNode(Name = "HSCB", Category = "Post Processing", SystemName = "flt.dx11.sg.post.hscb")]
    public class HSCBNode : ISceneGraphNodeInstance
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
