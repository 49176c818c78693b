// Stand-in for a renderer part (long 3d text geometry generator): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Long Text 3d", Category = "Geometry", SystemName = "flt.dx11.sg.generator.textlong3d")]
    public class LongText3dGenNode : ISceneGraphNodeInstance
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
