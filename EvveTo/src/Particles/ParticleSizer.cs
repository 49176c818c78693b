/*
 * Writes per-particle sizes into the size buffer in one of three modes: from camera distance, from
 * an age curve, or from both. Apply first checks the system's EnableSize flag, and for the
 * age-based modes also checks EnableAge and the curve texture. It then maps the mode to a
 * technique and binds only the inputs that technique's branch needs. Camera is the default and the
 * only mode that runs without age data.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{
    public class ParticleSizer : AbstractParticleBehaviour<ParticleSizer.ParticleSizerProperties>
    {
        public enum eSizeMode
        {
            Age = 0,
            Camera = 1,
            AgeCamera = 2,
        }

        public class ParticleSizerProperties : ParticleBehaviourProperties
        {
            public eSizeMode Mode { get; set; }
            public float BaseSize { get; set; }
            public float AgeSpeed { get; set; }
            public float DistStrength { get; set; }
            public Vector4 DOFDepths { get; set; }
            [Ignore]
            public Matrix ViewTransform { get; set; }
            [Ignore]
            public IDxTexture1D CurveTexture { get; set; }

            public ParticleSizerProperties()
            {
                this.BaseSize = 1.0f;
                this.AgeSpeed = 1.0f;
                // Identity until a view matrix is supplied; Camera and AgeCamera send it as the
                // VIEW input.
                this.ViewTransform = Matrix.Identity;
                this.DistStrength = 1.0f;
                this.DOFDepths = new Vector4(0, 0, 7, 9);
                this.Mode = eSizeMode.Camera;
            }
        }

        protected override string ShaderName
        {
            get { return "ParticlesSizer"; }
        }

        public override bool AllowInPlace
        {
            get { return true; }
        }

        public override bool PreCollide
        {
            get { return false; }
        }

        public override bool AllowRotate
        {
            get { return false; }
        }

        public ParticleSizer()
        {
            this.Properties = new ParticleSizerProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            // Returns before any binding when the particle system has sizes disabled.
            if (!particles.Properties.EnableSize)
                return;

            // Age and AgeCamera need both age tracking on the system and a curve texture, and
            // missing either one skips the pass. Camera mode always passes this check.
            if (this.Properties.Mode != eSizeMode.Camera && (!particles.Properties.EnableAge || this.Properties.CurveTexture == null))
                return;
            // Camera is the fallback name, so Mode = AgeCamera ends with "CameraSizeAge" and Age
            // ends with "AgeCurve".
            string technique = "CameraSize";
            if (this.Properties.Mode == eSizeMode.Age)
                technique = "AgeCurve";
            if (this.Properties.Mode == eSizeMode.AgeCamera)
                technique = "CameraSizeAge";

            this.ShaderInstance.SelectTechnique(technique);

            this.ShaderInstance.SetBySemantic("RWSIZEBUFFER", particles.SizeBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            if (this.Properties.Mode == eSizeMode.Camera || this.Properties.Mode == eSizeMode.AgeCamera)
            {
                this.ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
                this.ShaderInstance.SetBySemantic("BASESIZE", this.Properties.BaseSize);
                this.ShaderInstance.SetBySemantic("DISTSTRENGTH", this.Properties.DistStrength);
                // DOFDepths is set by variable name, unlike the other inputs, which are set by
                // semantic.
                this.ShaderInstance.SetByName("DOFDepths", this.Properties.DOFDepths);
                this.ShaderInstance.SetBySemantic("VIEW", this.Properties.ViewTransform);
            }
            if(this.Properties.Mode == eSizeMode.Age || this.Properties.Mode == eSizeMode.AgeCamera)
            {
                // CurveTexture is known to be non-null here, because the check above returns for
                // age modes that lack one.
                this.ShaderInstance.SetBySemantic("AGEBUFFER", particles.AgeBuffer.ShaderView);
                this.ShaderInstance.SetBySemantic("AGESPEED", this.Properties.AgeSpeed);
                this.ShaderInstance.SetBySemantic("SIZECURVETEXTURE", this.Properties.CurveTexture.ShaderView);
            }
            // 64 particles give exactly 1 group, and 65 give 2.
            int groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
