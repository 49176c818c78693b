// Stand-in for a renderer part (3d text geometry generator): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Text 3d", Category = "Geometry", SystemName = "flt.dx11.sg.generator.text3d")]
    public class Text3dGenNode : ISceneGraphNodeInstance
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
