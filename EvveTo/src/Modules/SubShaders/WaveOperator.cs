/*
 * Wave-shaped operator sub-shader. It shares the Operator function name and the OPERATOR_MODE
 * macro with Operator but is loaded from the waves shader. The wave type is compiled in as a
 * macro, and changing it raises ModeChanged, which is forwarded to RequestRecompile. Threshold,
 * frequency, offset and strength are sent as parameters on every Apply.
 */
using FeralTic.DX11;
using FeralTic.DX11.Effects;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using System;

namespace EvveTo.Modules.SubShaders
{
    public class WaveOperator : AbstractSubShader<WaveOperator.PropertyBag>
    {
        public WaveOperator()
        {
            this.Properties = new PropertyBag();
            // Subscribed once here; the Mode assignment in the bag constructor runs earlier and
            // raises no event.
            this.Properties.ModeChanged += ModeChanged;
        }

        private void ModeChanged(object sender, EventArgs e)
        { 
            this.RequestRecompile();
        }

        public override ShaderMacro[] Defines
        {
            get
            {
                // The wave type enters as its integer value; for example CosSquare gives
                // OPERATOR_MODE "3" and AbsCos gives "5".
                ShaderMacro m = new ShaderMacro("OPERATOR_MODE", ((int)this.Properties.Mode).ToString());
                return new[] { m };
            }
        }
        public override eSubShaderObjectType SubShaderType
        {
            get 
            {
                return eSubShaderObjectType.Operator;
            }
        }
        public override string FunctionName { get { return "Operator"; } }
        public override string ShaderName { get { return "waves"; } }
        /// <summary>
        /// All four values are written on every call, so edits to them need no recompile.
        /// </summary>
        public override void Apply(FeralTic.DX11.EffectInstance instance)
        {
            instance.SetBySemantic("OPERATORTHRESHOLD", this.Properties.Threshold);
            instance.SetBySemantic("WAVEFREQUENCY", this.Properties.Frequency);
            instance.SetBySemantic("WAVEOFFSET", this.Properties.Offset);
            instance.SetBySemantic("WAVESTRENGTH", this.Properties.Strength);
        }
        public class PropertyBag
        {
            public PropertyBag() 
            {
                this.Mode = eWaveOperatorMode.Sin;
                this.Threshold = 1.0f;
                this.Offset = 0.0f;
                this.Strength = 1.0f;
            }
            private eWaveOperatorMode mode;
            public event EventHandler ModeChanged;
            public eWaveOperatorMode Mode
            {
                get
                {
                    return this.mode;
                }
                set
                {
                    // Only a differing value raises ModeChanged; the constructor's Sin equals the
                    // field default 0, so nothing fires then.
                    bool changed = this.mode != value;
                    this.mode = value;
                    if (changed)
                    {
                        if (this.ModeChanged != null)
                            this.ModeChanged(this, new EventArgs());
                    }
                }
            }
            public float Threshold { get; set; }
            public float Frequency { get; set; }
            public float Offset { get; set; }
            public float Strength { get; set; }
        }
    }
}
