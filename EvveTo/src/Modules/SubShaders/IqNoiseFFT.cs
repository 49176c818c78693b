/*
 * Noise displacement combined with a 1D texture, reported as a Direction sub-shader. Noise and
 * texture scale, offset and strength go to the effect instance as plain values in every Apply,
 * while Axis and Sampler become compile macros. Changing either raises the bag's ModeChanged
 * event, which this class forwards to RequestRecompile. When a texture is set, it also supplies
 * its width and the reciprocal of its width to the shader.
 */
using FeralTic.DX11;
using FeralTic.DX11.Effects;
using FeralTic.DX11.Resources;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using System;


namespace EvveTo.Modules.SubShaders
{
    public class iqNoiseFFT : AbstractSubShader<iqNoiseFFT.PropertyBag>
    {
        public iqNoiseFFT()
        {
            this.Properties = new PropertyBag();
            // Subscribed after the bag's constructor has run, so the defaults assigned there raise
            // no event; later Axis or Sampler changes reach the handler.
            this.Properties.ModeChanged += ModeChanged;
        }

        /// <summary>
        /// Axis and Sampler reach the shader only through Defines, so a change to either needs a
        /// recompile rather than a parameter update.
        /// </summary>
        private void ModeChanged(object sender, EventArgs e)
        {
            this.RequestRecompile();
        }

        public override ShaderMacro[] Defines
        {
            get
            {
                // Built fresh on each read from the current enum integers; for example Axis
                // AngleXY and Sampler Mirror give FFT_AXIS "5" and FFX_SAMPLER_MODE "1".
                ShaderMacro axis = new ShaderMacro("FFT_AXIS", ((int)this.Properties.Axis).ToString());
                ShaderMacro sampler = new ShaderMacro("FFX_SAMPLER_MODE", ((int)this.Properties.Sampler).ToString());
                return new[] { axis, sampler };
            }
        }
        public override eSubShaderObjectType SubShaderType
        {
            get
            {
                return eSubShaderObjectType.Direction;
            }
        }
        public override string FunctionName { get { return "iqNoiseFFTDisplace"; } }
        public override string ShaderName { get { return "iqNoiseFFT"; } }
        public override void Apply(FeralTic.DX11.EffectInstance instance)
        {
            instance.SetBySemantic("NOISEFREQUENCY", Properties.NoiseFrequency);
            instance.SetBySemantic("NOISEOFFSET", Properties.NoiseOffset);
            instance.SetBySemantic("NOISESTRENGTH", Properties.NoiseStrength);
            var props = this.Properties;
            instance.SetBySemantic("FFTDISPLACEMENTSCALE", props.TextureFrequency);
            instance.SetBySemantic("FFTDISPLACEMENTOFFSET", props.TextureOffset);
            instance.SetBySemantic("FFTDISPLACEMENTSTRENGTH", props.TextureStrength);
    
            // Without a texture, the texture, INVFFTSIZE and FFTSIZE values are not written on
            // this call; the six noise and scale values above still are.
            if (props.Texture != null)
            {
                instance.SetBySemantic("FFTDISPLACEMENTTEXTURE", props.Texture.ShaderView);
                // Width is copied into a float before dividing so the reciprocal is fractional:
                // width 256 gives INVFFTSIZE 0.00390625 and FFTSIZE 256, and width 0 gives
                // positive infinity.
                float invSize = props.Texture.Width;
                invSize = 1.0f / invSize;
                instance.SetBySemantic("INVFFTSIZE", invSize);
                instance.SetBySemantic("FFTSIZE", props.Texture.Width);
            }
        }
        public class PropertyBag
        {
            public PropertyBag()
            {
                this.NoiseFrequency = new Vector3(1.0f);
                this.NoiseOffset = new Vector3(0.0f);
                this.NoiseStrength = 1.0f;

                // Axis changes here from its default IV to X, but no handler is attached yet
                // inside the constructor, so ModeChanged does not fire.
                this.Axis = eDisplace1dAxis.X;
                this.Sampler = eSamplerMode.Wrap;

                this.TextureFrequency = 1f;
                this.TextureOffset = 0;
                this.TextureStrength = 1f;
            }

            [PropertyName("N Frequency")]
            public Vector3 NoiseFrequency { get; set; }
            [PropertyName("N Offset")]
            public Vector3 NoiseOffset { get; set; }
            [PropertyName("N Strength")]
            public float NoiseStrength { get; set; }

            private eDisplace1dAxis axis;
            private eSamplerMode sampler;

            public event EventHandler ModeChanged;
            [PropertyName("Mode")]
            public eDisplace1dAxis Axis
            {
                get
                {
                    return this.axis;
                }
                set
                {
                    // The comparison runs before the assignment so the event fires only for an
                    // actual change; assigning the current value again causes no recompile.
                    bool changed = this.axis != value;
                    this.axis = value;
                    if (changed)
                    {
                        if (this.ModeChanged != null)
                            this.ModeChanged(this, new EventArgs());
                    }
                }
            }
            public eSamplerMode Sampler
            {
                get
                {
                    return this.sampler;
                }
                set
                {
                    bool changed = this.sampler != value;
                    this.sampler = value;
                    if (changed)
                    {
                        if (this.ModeChanged != null)
                            this.ModeChanged(this, new EventArgs());
                    }
                }
            }
            [PropertyName("Scale")]
            public float TextureFrequency { get; set; }
            [PropertyName("Offset")]
            public float TextureOffset { get; set; }
            [PropertyName("Strength")]
            public float TextureStrength { get; set; }
            [Ignore]
            public IDxTexture1D Texture { get; set; }
        }
    }
}
