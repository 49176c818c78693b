/*
 * Displacement sub-shader loaded from vertexidmod. Its bag holds an integer modulus and offset,
 * plus the float values for the equal and other cases. Apply writes all four under the MOD
 * semantics on every call, and no property here triggers a recompile.
 */
namespace EvveTo.Modules.SubShaders
{
    public class idMod : AbstractSubShader<idMod.PropertyBag>
    {
        public idMod() {
            this.Properties = new PropertyBag();
        }

        public override eSubShaderObjectType SubShaderType
        {
            get
            {
                return eSubShaderObjectType.Displacement;
            }
        }
        public override string FunctionName { get { return "ModDisplace"; } }
        public override string ShaderName { get { return "vertexidmod"; } }
        /// <summary>
        /// Reads the bag on each call, so edits appear on the next Apply.
        /// </summary>
        public override void Apply(FeralTic.DX11.EffectInstance instance)
        {
            instance.SetBySemantic("MODVALUE", this.Properties.ModValue);
            instance.SetBySemantic("MODOFFSETVALUE", this.Properties.Offset);
            instance.SetBySemantic("MODEQUALVALUE", this.Properties.ValueEqual);
            instance.SetBySemantic("MODOTHERVALUE", this.Properties.ValueNotEqual);
        }
        public class PropertyBag
        {
            public PropertyBag() {
                // Defaults are modulus 2, offset 0, equal value 1 and other value 0.
                this.ModValue = 2;
                this.Offset = 0;
                this.ValueEqual = 1.0f;
                this.ValueNotEqual = 0.0f;
            }
            [PropertyName("Mod Value")]
            public int ModValue { get; set; }
            [PropertyName("Mod Offset")]
            public int Offset { get; set; }
            [PropertyName("Eq Value")]
            public float ValueEqual { get; set; }
            [PropertyName("Other Value")]
            public float ValueNotEqual { get; set; }
        }
    }
}
