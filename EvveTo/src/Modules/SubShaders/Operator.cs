/*
 * Threshold operator sub-shader. The mode is compiled in as the OPERATOR_MODE macro, while the
 * threshold is sent as a parameter on every Apply. Changing Mode raises the bag's ModeChanged
 * event, and the class forwards it to RequestRecompile so the new macro value can take effect.
 */
using FeralTic.DX11;
using FeralTic.DX11.Effects;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using System;

namespace EvveTo.Modules.SubShaders
{
    public class Operator : AbstractSubShader<Operator.PropertyBag>
    {
        public Operator()
        {
            this.Properties = new PropertyBag();
            // Hooked after construction, so the default Mode set inside the bag's constructor
            // fires nothing.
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
                // The macro value is the enum's integer; for example AbsLower gives "5" and Pass
                // gives "0".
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
        public override string ShaderName { get { return "operators"; } }
        public override void Apply(FeralTic.DX11.EffectInstance instance)
        {
            instance.SetBySemantic("OPERATORTHRESHOLD", this.Properties.Threshold);
        }
        public class PropertyBag
        {
            public PropertyBag()
            {
                this.Mode = eOperatorMode.Pass;
                this.Threshold = 1.0f;
            }

            private eOperatorMode mode;
            public event EventHandler ModeChanged;
            public eOperatorMode Mode
            {
                get
                {
                    return this.mode;
                }
                set
                {
                    // Comparing before assigning limits events to real changes. In the bag
                    // constructor, Pass equals the field's default 0, so even an attached handler
                    // would see no change.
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
        }
    }
}
