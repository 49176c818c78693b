/*
 * Adds a wall force to every emitted particle in a single compute pass, reading positions and
 * writing into the linear force buffer. Radius and Stiffness are passed straight to the shader,
 * with defaults of 1 and 3000. No velocity buffer or delta time is bound, and Rotate is not
 * consulted.
 */
using FeralTic.DX11;
using SharpDX.Direct3D11;
using SharpDX;
using FeralTic.DX11.Resources;
using SharpDX.DXGI;

namespace EvveTo.Particles
{
    public class Wall : AbstractParticleBehaviour<Wall.WallProperties>
    {
        public class WallProperties : ParticleBehaviourProperties
        {
            public float Radius { get; set; }
            public float Stiffness { get; set; }

            public WallProperties()
            {
                this.Radius = 1.0f;
                this.Stiffness = 3000;
            }
        }

        protected override string ShaderName
        {
            get { return "Wall"; }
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
            get { return false; }
        }

        public Wall()
        {
            this.Properties = new WallProperties();
        }

        public override void Apply(RenderContext context, ParticleSystem particles)
        {
            this.ShaderInstance.SelectTechnique("ApplyAccumulate");

            this.ShaderInstance.SetBySemantic("POSITIONBUFFER", particles.PositionBuffer.ShaderView);
            this.ShaderInstance.SetBySemantic("RWFORCEBUFFER", particles.ForceBuffer.UnorderedView);
            this.ShaderInstance.SetBySemantic("PARTICLECOUNT", particles.EmittedCount);
            // Stiffness is a float, and the default 3000 is an integer literal converted on
            // assignment.
            this.ShaderInstance.SetBySemantic("STIFFNESS", this.Properties.Stiffness);
            this.ShaderInstance.SetBySemantic("RADIUS", this.Properties.Radius);

            // Rounds up to blocks of 64, so even 10 particles give 1 group.
            var groupCount = (particles.EmittedCount + 63) / 64;
            this.ShaderInstance.ApplyPass(context, 0);
            context.Context.Dispatch(groupCount, 1, 1);
            context.CleanUpCS();
        }
    }
}
