// Stand-in for a renderer part (transform): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Patches.DX11
{
    [SceneGraphNode(Name = "Transform", Category = "Transforms", SystemName = "flt.dx11.sg.transform")]
    public class TransformNode : ISceneGraphNodeInstance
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
