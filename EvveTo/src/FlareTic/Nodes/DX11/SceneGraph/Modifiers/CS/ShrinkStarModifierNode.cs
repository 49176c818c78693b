// Stand-in for a renderer part (shrink-star geometry modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "ShrinkStar", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.shrinkstar")]
    public class ShrinkStarModifierNode : ISceneGraphNodeInstance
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
