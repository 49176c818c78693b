// Stand-in for a renderer part (field-corner geometry modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "FieldCorner", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.fieldcorner")]
    public class FieldCornerModifierNode : ISceneGraphNodeInstance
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
