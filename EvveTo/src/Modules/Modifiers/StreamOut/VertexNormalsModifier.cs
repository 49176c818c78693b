/*
 * Runs the input mesh through the fixed "VertexNormals" stream output effect with technique 0.
 * Prepare sets nothing, so the output depends only on the input geometry and ElementCount.
 */
using SharpDX;
using SharpDX.Direct3D;

using EvveTo.Modules.SubShaders;

using FeralTic.DX11;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class VertexNormalsModifier : AbstractStreamOutModifier<VertexNormalsModifier.PropertyPag>
    {
        public VertexNormalsModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }

        

        /// <summary>
        /// Left empty because the effect takes no parameters from this class.
        /// </summary>
        protected override void Prepare(RenderContext context)
        {
        }

        protected override string ShaderName
        {
            get { return "VertexNormals"; }
        }

        /// <summary>
        /// Only the shared properties apply, with ElementCount sizing the output buffer.
        /// </summary>
        public class PropertyPag : StreamOutModifierProperties
        {
           
            public PropertyPag()
            {
            }
        }
    }
}
