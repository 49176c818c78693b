// Stand-in for a renderer part (library-function vertex displace modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    [SceneGraphNode(Name = "DisplaceVertexLib", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.displacelib")]
    public class DisplaceVetexLibModifierNode : ISceneGraphNodeInstance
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
