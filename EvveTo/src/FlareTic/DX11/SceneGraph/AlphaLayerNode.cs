// Stand-in for a renderer part (alpha layer post effect): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph
{
    [SceneGraphNode(Name = "AlphaLayer", Category = "Post Processing", SystemName = "flt.dx11.sg.post.alphalayer")]
    public class AlphaLayerNode : ISceneGraphNodeInstance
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
