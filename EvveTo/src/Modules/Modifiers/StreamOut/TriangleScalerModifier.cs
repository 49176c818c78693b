/*
 * Configures the generated-effect modifier with the "TriangleScaler" host text, allowing an
 * operator but no direction sub-shader. It keeps the base Prepare, so nothing beyond the
 * sub-shaders' own parameters is set before the draw.
 */
using SharpDX;

using EvveTo.Modules.SubShaders;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class TriangleScalerModifier : AbstractStreamOutHostModifier<TriangleScalerModifier.PropertyPag>
    {
        public TriangleScalerModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }

        

        protected override string ShaderHostName
        {
            get { return "TriangleScaler"; }
        }

        /// <summary>
        /// False, so any direction passed to AssignDirection is ignored and never compiled in.
        /// </summary>
        protected override bool AllowDirection
        {
            get { return false; }
        }

        protected override bool AllowOperator
        {
            get { return true; }
        }

        /// <summary>
        /// Only the shared stream output properties apply; ElementCount sets the output vertex
        /// capacity.
        /// </summary>
        public class PropertyPag : StreamOutModifierProperties
        {
            public PropertyPag()
            {

            }
        }
    }
}
