// Stand-in for a renderer part (icosahedral grid geometry generator): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators
{
    [SceneGraphNode(Name = "IcoGrid", Category = "Geometry", SystemName = "flt.dx11.sg.generator.IcoGrid")]
    public class IcoGridGeneratorNode : ISceneGraphNodeInstance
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
