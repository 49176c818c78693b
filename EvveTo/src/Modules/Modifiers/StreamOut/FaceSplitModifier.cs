/*
 * Configures the generated-effect modifier with the "FaceSplitter" host text and accepts both
 * direction and operator sub-shaders. It keeps the base Prepare, so no technique or variable is
 * set per draw.
 */
using SharpDX;

using EvveTo.Modules.SubShaders;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class FaceSplitModifier : AbstractStreamOutHostModifier<FaceSplitModifier.PropertyPag>
    {
        public FaceSplitModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }

        protected override string ShaderHostName
        {
            get { return "FaceSplitter"; }
        }

        protected override bool AllowDirection
        {
            get { return true; }
        }

        protected override bool AllowOperator
        {
            get { return true; }
        }

        /// <summary>
        /// Only the shared stream output properties apply; ElementCount sizes the output buffer.
        /// </summary>
        public class PropertyPag : StreamOutModifierProperties
        {
            public PropertyPag()
            {

            }
        }
    }
}
