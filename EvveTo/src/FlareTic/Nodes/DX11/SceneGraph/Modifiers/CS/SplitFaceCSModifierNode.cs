using EvveTo.Modules.Modifiers.StreamOut;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    /// <summary>
    /// Face split modifier (host "FaceSplitter"): displacer, direction and operator slots.
    /// </summary>
    [SceneGraphNode(Name = "SplitFace", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.splitface")]
    public class SplitFaceCSModifierNode : HostModifierNode<FaceSplitModifier.PropertyPag>
    {
        public SplitFaceCSModifierNode(RenderDevice device)
            : base(device, new FaceSplitModifier(), true)
        {
        }
    }
}
