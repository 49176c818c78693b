// Stand-in for a renderer part (library-function bender modifier): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Patches.DX11
{
    [SceneGraphNode(Name = "ComputeLibraryBender", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.bender")]
    public class ComputeLibraryBenderNode : ISceneGraphNodeInstance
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
