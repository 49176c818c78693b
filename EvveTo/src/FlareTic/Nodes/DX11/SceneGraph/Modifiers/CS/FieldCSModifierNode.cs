using EvveTo.Modules.Modifiers.StreamOut;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    /// <summary>
    /// Field extrude modifier (host "FieldExtrude"; Mode, Level): displacer and operator slots, no direction.
    /// </summary>
    [SceneGraphNode(Name = "Field", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.field")]
    public class FieldCSModifierNode : HostModifierNode<FieldModifier.PropertyPag>
    {
        public FieldCSModifierNode(RenderDevice device)
            : base(device, new FieldModifier(), false)
        {
        }
    }
}
