// Stand-in for a renderer part (vertex transform geometry modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "TransformVertex", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.trsv")]
    public class TransformVertexNode : ISceneGraphNodeInstance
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
