// Stand-in for a renderer part (face colorizer by generation): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.RenderObjects.FaceColorizers
{
    [SceneGraphNode(Name = "Palette Generation", Category = "Materials", SystemName = "flt.dx11.sg.gmat.palettegeneration")]
    public class GenerationFaceColorizerNode : ISceneGraphNodeInstance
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
