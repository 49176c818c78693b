// Stand-in for a renderer part (octahedron geometry generator): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators
{
    [SceneGraphNode(Name = "Octahedron", Category = "Geometry", SystemName = "flt.dx11.sg.generator.Octahedron")]
    public class OctahedronGeneratorNode : ISceneGraphNodeInstance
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
