// Stand-in for a renderer part (transformer): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Patches.DX11
{
    [SceneGraphNode(Name = "Transformer", Category = "Transforms", SystemName = "flt.dx11.sg.transformer")]
    public class TransformerNode : ISceneGraphNodeInstance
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
