// Stand-in for a renderer part (predicate vertex filter): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers
{
    [SceneGraphNode(Name = "PredicateFilter", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csg.vertexfilter")]
    public class PredicateFilterNode : ISceneGraphNodeInstance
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
