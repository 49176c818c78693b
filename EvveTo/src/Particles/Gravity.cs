/*
 * Adds a constant gravity vector to the force buffer of every emitted particle in a single compute
 * pass, together with the frame's delta time. When Rotate is set, the rotation force buffer is
 * written instead. The default pull is 0.098 along negative y.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{
    public class Gravity : AbstractParticleBehaviour<Gravity.GravityProperties>
    {

        public class GravityProperties : ParticleBehaviourProperties
        {
            public Vector3 Gravity { get; set; }
            public GravityProperties()
            {
                this.Gravity = new Vector3(0, -0.098f, 0);
            }
        }

        protected override string ShaderName
        {
            get { return "Gravity"; }
        }

        public override bool AllowInPlace
        {
            get { return true; }
        }

        public override bool PreCollide
        {
            get { return true; }
        }

        public override bool AllowRotate
        {
            get { return true; }
        }

        public Gravity()
        {
            this.Properties = new GravityProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            this.ShaderInstance.SelectTechnique("ApplyAccumulate");

            // Only a force buffer is bound here; unlike Brownian, no velocity buffer is passed.
            if (this.Rotate)
            {
                this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.RotationForceBuffer.UnorderedView);
            }
            else
            {
                this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            }

            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            this.ShaderInstance.SetBySemantic("GRAVITY", this.Properties.Gravity);
            this.ShaderInstance.SetBySemantic("DELTATIME", particles.DeltaTime);
            // 1000 particles give (1000 + 63) / 64 = 16 groups.
            var groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
