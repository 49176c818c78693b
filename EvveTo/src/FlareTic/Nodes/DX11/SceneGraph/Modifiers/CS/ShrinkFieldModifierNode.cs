// Stand-in for a renderer part (shrink-field geometry modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "ShrinkField", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.shrinkfield")]
    public class ShrinkFieldModifierNode : ISceneGraphNodeInstance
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
