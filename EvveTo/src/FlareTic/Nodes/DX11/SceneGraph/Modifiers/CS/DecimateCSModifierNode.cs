/*
 * Registers the Decimate geometry modifier as a scene-graph node; its pins, parameters and
 * evaluation all come from HostModifierNode.
 */
using EvveTo.Modules.Modifiers.StreamOut;
using FeralTic.DX11;
using FlareTic.API.DX11;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    /// <summary>
    /// Decimate modifier (host "Decimate"): displacer, direction and operator slots.
    /// </summary>
    [SceneGraphNode(Name = "Decimate", Category = "Geometry Modifiers", SystemName = "flt.dx11.sg.csmod.decimate")]
    public class DecimateCSModifierNode : HostModifierNode<DecimateModifier.PropertyPag>
    {
        /// <summary>
        /// Passing true adds a Direction sink beside Displacer and Operator.
        /// </summary>
        public DecimateCSModifierNode(RenderDevice device)
            : base(device, new DecimateModifier(), true)
        {
        }
    }
}
