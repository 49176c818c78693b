// Stand-in for a renderer part (particle emitter from geometry): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.DX11.Nodes
{
    [SceneGraphNode(Name = "Geometry Emitter", Category = "Particles", SystemName = "flt.dx11.sg.particles.emit.geometry")]
    public class GeometryEmitterNode : ISceneGraphNodeInstance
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
