using EvveTo.Modules.Modifiers.StreamOut;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    /// <summary>
    /// Pyramid modifier (host "Pyramid"; Mode): displacer and operator slots, no direction.
    /// </summary>
    [SceneGraphNode(Name = "Tetra", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.tetra")]
    public class TetraCSModifierNode : HostModifierNode<PyramidModifier.PropertyPag>
    {
        public TetraCSModifierNode(RenderDevice device)
            : base(device, new PyramidModifier(), false)
        {
        }
    }
}
