/*
 * Noise displacement sub-shader whose property bag holds a frequency, an offset and a strength.
 * Apply sends all three to the effect instance under the NOISE semantics on every call, and the
 * type reports itself as Displacement.
 */
using SharpDX;

namespace EvveTo.Modules.SubShaders
{
    public class iqNoise : AbstractSubShader<iqNoise.PropertyBag>
    {
        public iqNoise()
        {
            this.Properties = new PropertyBag();
        }
        public override eSubShaderObjectType SubShaderType
        {
            get
            {
                return eSubShaderObjectType.Displacement;
            }
        }
        public override string FunctionName { get { return "iqNoiseDisplace"; } }
        public override string ShaderName { get { return "iqNoise"; } }
        /// <summary>
        /// Reads the bag at call time, so property edits take effect on the next Apply.
        /// </summary>
        public override void Apply(FeralTic.DX11.EffectInstance instance)
        {
            instance.SetBySemantic("NOISEFREQUENCY", Properties.Frequency);
            instance.SetBySemantic("NOISEOFFSET", Properties.Offset);
            instance.SetBySemantic("NOISESTRENGTH", Properties.Strength);
        }
        public class PropertyBag
        {
            /// <summary>
            /// Defaults are frequency (1,1,1), offset (0,0,0) and strength 1.
            /// </summary>
            public PropertyBag()
            {
                this.Frequency = new Vector3(1.0f);
                this.Offset = new Vector3(0.0f);
                this.Strength = 1.0f;
            }

            public Vector3 Frequency { get; set; }
            public Vector3 Offset { get; set; }
            public float Strength { get; set; }
        }
    }
}
