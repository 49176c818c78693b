// Stand-in for a renderer part (procedural particle force field): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    [SceneGraphNode(Name = "Procedural Field", Category = "Particles", SystemName = "flt.dx11.sg.particles.fx.procfield")]
    public class ProceduralFieldNode : ISceneGraphNodeInstance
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
