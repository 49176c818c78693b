// Stand-in for a renderer part (instanced buffer function material): no rendering is done here.
using FlareTic.API.DX11;

namespace EvveTo.Nodes.Materials
{
    [SceneGraphNode(Name = "Instanced Buffer Function", Category = "Materials", SystemName = "flt.dx11.sg.dmat.ibufferfunc")]
    public class InstancedBufferFunctionMaterialNode : ISceneGraphNodeInstance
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
