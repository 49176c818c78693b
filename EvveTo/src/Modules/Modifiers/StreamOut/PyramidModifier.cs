/*
 * Configures the generated-effect modifier with the "Pyramid" host text, taking an operator but no
 * direction sub-shader. Each draw selects the effect technique whose index equals the numeric
 * value of Mode.
 */
using SharpDX;
using FeralTic.DX11;

using EvveTo.Modules.SubShaders;


namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class PyramidModifier : AbstractStreamOutHostModifier<PyramidModifier.PropertyPag>
    {
        public PyramidModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }

        protected override string ShaderHostName
        {
            get { return "Pyramid"; }
        }

        /// <summary>
        /// Refusing direction means AssignDirection returns without storing anything, so
        /// subdirection stays null.
        /// </summary>
        protected override bool AllowDirection
        {
            get { return false; }
        }

        protected override bool AllowOperator
        {
            get { return true; }
        }


        protected override void Prepare(RenderContext context)
        {
            // Cast to int, the enum is the technique index, so ePyramidMode values must line up
            // with the effect's technique order.
            this.ShaderInstance.SelectTechnique((int)this.Properties.Mode);
        }

        public class PropertyPag : StreamOutModifierProperties
        {

            public ePyramidMode Mode { get; set; }

            public PropertyPag()
            {
                Mode = ePyramidMode.Triangle1;
            }
        }
    }
}
