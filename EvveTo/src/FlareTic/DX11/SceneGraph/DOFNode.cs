// Stand-in for a renderer part (depth of field post effect): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph
{
    [SceneGraphNode(Name = "DOF", Category = "Post Processing", SystemName = "flt.dx11.sg.post.dof")]
    public class DOFNode : ISceneGraphNodeInstance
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
