// Stand-in for a renderer part (library-function vertex morph modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "MorphVertexLib", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.morphtargetlib")]
    public class MorphVetexLibModifierNode : ISceneGraphNodeInstance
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
