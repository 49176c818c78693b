// Stand-in for a renderer part (icosphere geometry generator): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators
{
    [SceneGraphNode(Name = "IcoSphere", Category = "Geometry", SystemName = "flt.dx11.sg.generator.IcoSphere")]
    public class IcoSpheredGeneratorNode : ISceneGraphNodeInstance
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
