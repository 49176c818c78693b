// Stand-in for a renderer part (deferred light engine): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Deffered
{
    [SceneGraphNode(Name = "Light Engine", Category = "Post Processing", SystemName = "flt.dx11.sg.post.lightproc")]
    public class LightEngineNode : ISceneGraphNodeInstance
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
