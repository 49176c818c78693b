// Stand-in for a renderer part (layer input): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Layer Input", Category = "Layers", SystemName = "flt.dx11.sg.layerinput")]
    public class LayerInputNode : ISceneGraphNodeInstance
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
