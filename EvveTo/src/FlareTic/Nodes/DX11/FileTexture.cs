// Stand-in for a renderer part (texture loaded from a file): no rendering is done here.
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11
{
    [SceneGraphNode(Name = "File Texture", Category = "Resources", SystemName = "flt.dx11.sg.res.filetexture")]
    public class FileTexture : ISceneGraphNodeInstance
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
