// Stand-in for a renderer part (indexed modifier switch): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Patches.DX11
{
    [SceneGraphNode(Name = "SwapModifierIndexed", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.swapmodifierindexed")]
    public class SwapModifierIndexedNode : ISceneGraphNodeInstance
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
