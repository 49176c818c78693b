// Stand-in for a renderer part (center subdivide geometry modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph
{
    [SceneGraphNode(Name = "SubdivideCenter", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.sdc")]
    public class SubdivideCenterNode : ISceneGraphNodeInstance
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
