/*
 * Configures the generated-effect modifier with the "FieldExtrude" host text, allowing an operator
 * but refusing a direction sub-shader. Before each draw, Prepare picks the technique from Mode and
 * sends Level to the effect.
 */
using SharpDX;

using EvveTo.Modules.SubShaders;

using FeralTic.DX11;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class FieldModifier : AbstractStreamOutHostModifier<FieldModifier.PropertyPag>
    {
        public FieldModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override string ShaderHostName
        {
            get { return "FieldExtrude"; }
        }

        /// <summary>
        /// False here, so AssignDirection ignores every direction and the direction code is never
        /// compiled in.
        /// </summary>
        protected override bool AllowDirection
        {
            get { return false; }
        }

        protected override bool AllowOperator
        {
            get { return true; }
        }

        protected override void OnInitialize()
        {
            
        }

        /// <summary>
        /// The enum value is used directly as a technique index, so enum order must match technique
        /// order in the effect. The default Triangle1 selects the technique at its numeric value.
        /// </summary>
        protected override void Prepare(RenderContext context)
        {
            this.ShaderInstance.SelectTechnique((int)this.Properties.Mode);
            this.ShaderInstance.SetBySemantic("EXTRUDELEVELMUL", this.Properties.Level);
        }


        public class PropertyPag : StreamOutModifierProperties
        {
            public eFieldMode Mode { get; set; }
            /// <summary>
            /// Sent through the EXTRUDELEVELMUL semantic each draw; the default is 1.
            /// </summary>
            public float Level { get; set; }

            public PropertyPag()
            {
                Mode = eFieldMode.Triangle1;
                Level = 1.0f;
            }
        }
    }
}
