/*
 * Time-driven noise sub-shader reported as Direction. Its bag holds frequency, offset, strength
 * and time, and Apply writes all four under fixed semantics on every call.
 */
using SharpDX;

namespace EvveTo.Modules.SubShaders
{
    public class NoiseDelay : AbstractSubShader<NoiseDelay.PropertyBag>
    {
        public NoiseDelay()
        {
            this.Properties = new PropertyBag();
        }
        public override eSubShaderObjectType SubShaderType
        {
            get
            {
                return eSubShaderObjectType.Direction;
            }
        }
        public override string FunctionName { get { return "Displace"; } }
        public override string ShaderName { get { return "noisedelay"; } }
        public override void Apply(FeralTic.DX11.EffectInstance instance)
        {
            instance.SetBySemantic("NOISEFREQUENCY", Properties.Frequency);
            instance.SetBySemantic("NOISEOFFSET", Properties.Offset);
            instance.SetBySemantic("NOISESTRENGTH", Properties.Strength);
            // Time is only a stored value and nothing here advances it, so it changes only when
            // the caller sets Properties.Time.
            instance.SetBySemantic("TIME", Properties.Time);
        }
        public class PropertyBag
        {
            public PropertyBag()
            {
                // Defaults are frequency (1,1,1), offset 0, strength 1 and time 0.
                this.Frequency = new Vector3(1.0f);
                this.Offset = new Vector3(0.0f);
                this.Strength = 1.0f;
                this.Time = 0.0f;
            }

            public Vector3 Frequency { get; set; }
            public Vector3 Offset { get; set; }
            public float Strength { get; set; }
            public float Time { get; set; }
        }
    }
}
