// Stand-in for a renderer part (point light): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Point Light", Category = "Resources", SystemName = "flt.dx11.sg.res.pointlight")]
    public class PointLightNode : ISceneGraphNodeInstance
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
