using EvveTo.Modules.Modifiers.StreamOut;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    /// <summary>
    /// Triangle scaler modifier (host "TriangleScaler"): displacer and operator slots, no direction.
    /// </summary>
    [SceneGraphNode(Name = "TriSize", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.trisize")]
    public class TriSizeCSModifierNode : HostModifierNode<TriangleScalerModifier.PropertyPag>
    {
        public TriSizeCSModifierNode(RenderDevice device)
            : base(device, new TriangleScalerModifier(), false)
        {
        }
    }
}
