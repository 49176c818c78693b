// Stand-in for a renderer part (color palette resource): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Resources
{
    [SceneGraphNode(Name = "Color Palette", Category = "Resources", SystemName = "flt.dx11.sg.res.palette")]
    public class ColorPaletteNode : ISceneGraphNodeInstance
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
