/*
 * Tessellates the input triangles with the fixed "Tesselate" stream output effect. Before each
 * draw, Prepare sends area and tessellation bounds to named effect variables and switches the
 * input to three-point patches so the tessellation stages receive whole triangles.
 */
using SharpDX;
using SharpDX.Direct3D;

using EvveTo.Modules.SubShaders;

using FeralTic.DX11;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public class TesselateModifier : AbstractStreamOutModifier<TesselateModifier.PropertyPag>
    {
        public TesselateModifier()
        {
            this.Properties = new PropertyPag();
        }

        protected override void OnInitialize()
        {
            
        }

        protected override void Prepare(RenderContext context)
        {
            PropertyPag p = this.Properties;
            // MinArea and MaxArea are written to the variables named minperi and maxperi; the
            // effect code decides how they map to tessellation levels.
            this.shaderInstance.SetByName("minperi", p.MinArea);
            this.shaderInstance.SetByName("maxperi", p.MaxArea);
            this.shaderInstance.SetByName("mintessel", p.MinTessel);
            this.shaderInstance.SetByName("maxtessel", p.MaxTessel);


            // Runs after geometry.Bind, so this replaces the bound triangle-list topology;
            // tessellation stages take patch lists, here three control points per patch.
            context.Context.InputAssembler.PrimitiveTopology = PrimitiveTopology.PatchListWith3ControlPoints;
        }

        protected override string ShaderName
        {
            get { return "Tesselate"; }
        }

        public class PropertyPag : StreamOutModifierProperties
        {
            public float MinArea { get; set; }
            public float MaxArea { get; set; }

            public float MinTessel { get; set; }
            public float MaxTessel { get; set; }
            
            /// <summary>
            /// Defaults: area range 0 to 1 and tessellation range 1 to 8. The output buffer must
            /// still fit the extra triangles, since ElementCount caps how many vertices are
            /// written.
            /// </summary>
            public PropertyPag()
            {
                MinArea = 0.0f;
                MaxArea = 1.0f;
                MinTessel = 1.0f;
                MaxTessel = 8.0f;
            }
        }
    }
}
