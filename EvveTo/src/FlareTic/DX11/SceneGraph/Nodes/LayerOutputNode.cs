// Stand-in for a renderer part (layer output): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.SceneGraph.Nodes
{
    [SceneGraphNode(Name = "Layer Output", Category = "Layers", SystemName = "flt.dx11.sg.layeroutput")]
    public class LayerOutputNode : ISceneGraphNodeInstance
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
