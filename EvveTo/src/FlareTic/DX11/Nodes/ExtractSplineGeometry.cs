// Stand-in for a renderer part (spline geometry extraction): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    [SceneGraphNode(Name = "Extract Spline", Category = "Splines", SystemName = "flt.dx11.sg.spline.extract")]
    public class ExtractSplineGeometry : ISceneGraphNodeInstance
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
