// Stand-in for a renderer part (tetra-unfold geometry modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "TetraUnfold", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.tetraunfold")]
    public class TetraUnfoldModifierNode : ISceneGraphNodeInstance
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
