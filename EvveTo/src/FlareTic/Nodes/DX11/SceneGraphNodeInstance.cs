using FlareTic.Graph.Interface;
using FlareTic.Graph.Interface.RootPatch;
using FlareTic.Graph.Model.DX11;

namespace FlareTic.Nodes.DX11
{
    /// <summary>
    /// A root node holding a scene-graph patch, evaluated every frame.
    /// </summary>
    [RootPatchNode(Name = "SceneGraph", Category = "DX11", SystemName = "flt.root.dx11.scengraph", AlwaysRun = true)]
    public class SceneGraphNodeInstance : BasePatchNodeInstance<SceneGraphPatch>
    {
        protected override void Initialized()
        {
        }

        protected override void CreateControl()
        {
        }
    }
}
