/*
 * Configures the generated-effect modifier with the "Decimate" host text and accepts both
 * direction and operator sub-shaders. Prepare is not overridden, so the effect runs with its
 * default technique.
 */
using SharpDX;

using EvveTo.Modules.SubShaders;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class DecimateModifier : AbstractStreamOutHostModifier<DecimateModifier.PropertyPag>
    {
        public DecimateModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }


        protected override string ShaderHostName
        {
            get { return "Decimate"; }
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
        /// Adds nothing beyond the shared stream output settings such as ElementCount.
        /// </summary>
        public class PropertyPag : StreamOutModifierProperties
        {
            public PropertyPag()
            {

            }
        }
    }
}
