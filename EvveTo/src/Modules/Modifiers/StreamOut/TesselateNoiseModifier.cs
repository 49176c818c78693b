/*
 * Tessellates the input mesh with the "TesselateNoise" stream output effect. It uses the same area
 * and tessellation bounds as the plain tessellation modifier, plus noise frequency, strength and
 * offset. Prepare writes all seven values to named effect variables each draw. It then switches
 * the input to three-point patch lists so the tessellation stages receive whole triangles.
 */
using SharpDX;
using SharpDX.Direct3D;

using EvveTo.Modules.SubShaders;

using FeralTic.DX11;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class TesselateNoiseModifier : AbstractStreamOutModifier<TesselateNoiseModifier.PropertyPag>
    {
        public TesselateNoiseModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }

        protected override void Prepare(RenderContext context)
        {
            PropertyPag p = this.Properties;
            // MinArea and MaxArea are sent under the names minperi and maxperi; the effect
            // variables, not these property names, define their meaning.
            this.shaderInstance.SetByName("minperi", p.MinArea);
            this.shaderInstance.SetByName("maxperi", p.MaxArea);
            this.shaderInstance.SetByName("mintessel", p.MinTessel);
            this.shaderInstance.SetByName("maxtessel", p.MaxTessel);
            // Frequency and strength go to fbmfreq and fbmstr, and the Vector3 offset goes to
            // offset.
            this.shaderInstance.SetByName("fbmfreq", p.NoiseFrequency);
            this.shaderInstance.SetByName("fbmstr", p.NoiseStrength);
            this.shaderInstance.SetByName("offset", p.NoiseOffset);

            // Overrides the topology set by geometry.Bind, since Prepare runs after binding; patch
            // input is what tessellation stages take.
            context.Context.InputAssembler.PrimitiveTopology = PrimitiveTopology.PatchListWith3ControlPoints;
        }

        protected override string ShaderName
        {
            get { return "TesselateNoise"; }
        }

        public class PropertyPag : StreamOutModifierProperties
        {
            public float MinArea { get; set; }
            public float MaxArea { get; set; }

            public float MinTessel { get; set; }
            public float MaxTessel { get; set; }

            public float NoiseStrength { get; set; }
            public float NoiseFrequency { get; set; }
            public Vector3 NoiseOffset { get; set; }
            /// <summary>
            /// Defaults: area range 0 to 1 and tessellation range 1 to 8. Noise frequency and
            /// strength start at 1 with a zero offset.
            /// </summary>
            public PropertyPag()
            {
                MinArea = 0.0f;
                MaxArea = 1.0f;
                MinTessel = 1.0f;
                MaxTessel = 8.0f;

                NoiseFrequency = 1.0f;
                NoiseOffset = new Vector3(0.0f);
                NoiseStrength = 1.0f;
            }
        }
    }
}
