/*
 * Runs a 2D grid fluid simulation on the GPU through a shader effect. Each Apply advects velocity,
 * temperature and density, can add buoyancy, lets EmitDelegate inject sources, builds divergence,
 * solves pressure with Jacobi passes, and subtracts its gradient. Each quantity has a pair of
 * render targets: a pass reads the "1" texture, draws into the "2" target, then swaps, so "1"
 * always holds the latest state. The constructor loads the shader and full-screen triangle,
 * SetSize allocates the textures Apply reads, and DisposeTextures or Dispose releases them.
 */
using System;
using System.Diagnostics;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

using FeralTic.DX11;
using FeralTic.DX11.Resources;

using EvveTo;


namespace NorroLin.Lib
{
    public class FluidSolver2d
    {
        /// <summary>
        /// Set once in the constructor and used to allocate every render target and to reach the
        /// full-screen primitives.
        /// </summary>
        RenderDevice device = null;

        #region Fields
        /// <summary>
        /// Gets the x axis dimension.
        /// </summary>
        public int DimX { get; protected set; }

        /// <summary>
        /// Gets the y axis dimension.
        /// </summary>
        public int DimY { get; protected set; }
        #endregion

        #region Properties
        /// <summary>
        /// Multiplied into GRADIENTSCALE; with cellsize 1.25 the shader receives 1.125 / 1.25 = 0.9
        /// times this value.
        /// </summary>
        public float GradientScale {get;set;}

        /// <summary>
        /// When true, Apply runs the Buoyancy technique after the three advection passes.
        /// </summary>
        public bool Buyoancy { get; set; }

        /// <summary>
        /// When true, velocity2 is bound as a third output for EmitDelegate and velocity is swapped
        /// afterwards.
        /// </summary>
        public bool ImpulseVelocity { get; set; }

        /// <summary>
        /// This and the three properties below are sent to the shader unchanged on every Apply.
        /// </summary>
        public float TimeStep { get; set; }
        public float Sigma { get; set; }
        public float Kappa { get; set; }
        public float AmbientTemperature { get; set; }
        public float InverseBeta { get; set; }

        /// <summary>
        /// Number of Jacobi passes; with zero, the gradient step reads the freshly cleared all-zero
        /// pressure.
        /// </summary>
        public int Iterations { get; set; }

        #endregion

        /// <summary>
        /// Setup grid dimensions
        /// </summary>
        /// <param name="dimx"></param>
        /// <param name="dimy"></param>
        public void SetSize(int dimx, int dimy, bool reset)
        {
            // Same-size calls without reset keep the existing textures and so the simulation
            // state.
            if ((this.DimX != dimx) || (this.DimY != dimy) || reset)
            {
                // Releases the old targets before the fields are overwritten with new ones.
                this.DisposeTextures();

                velocity1 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1,0), Format.R16G16_Float);
                velocity2 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16G16_Float);

                temperature1 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16_Float);
                temperature2 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16_Float);

                density1 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16_Float);
                density2 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16_Float);

                pressure1 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16_Float);
                pressure2 = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16_Float);


                // Only one divergence target is needed, because it is written once per step and
                // then only read by the Jacobi loop.
                divergence = new DX11RenderTarget2D(device, dimx, dimy, new SampleDescription(1, 0), Format.R16G16B16A16_Float);

                // Stored after allocation so the next SetSize call compares against the current
                // grid.
                this.DimX = dimx;
                this.DimY = dimy;
            }
        }

        /// <summary>
        /// Process fluid
        /// </summary>
        /// <param name="context"></param>
        public void Apply(RenderContext context)
        {
            //no emitter, just return.
            if (this.EmitDelegate == null) return;

            context.CleanUpPS();

         

            // These constants are set once and shared by every technique selected below.
            m_shader.SetBySemantic("TIMESTEP", this.TimeStep);
            m_shader.SetBySemantic("SIGMA", this.Sigma);
            m_shader.SetBySemantic("KAPPA", this.Kappa);
            m_shader.SetBySemantic("AMBIENT", this.AmbientTemperature);
            m_shader.SetBySemantic("GRADIENTSCALE", (1.125f / this.cellsize) * this.GradientScale);
            // With cellsize 1.25 this is -(1.25 × 1.25) = -1.5625.
            m_shader.SetBySemantic("ALPHA", -cellsize * cellsize);    
            m_shader.SetBySemantic("INVBETA", this.InverseBeta);
            // With cellsize 1.25 this is 0.5 / 1.25 = 0.4.
            m_shader.SetBySemantic("INVCELLSIZE", 0.5f / cellsize);
            // For a 256 × 128 grid this gives (1/256, 1/128).
            m_shader.SetBySemantic("INVTEXTURESIZE", new Vector2(1.0f / DimX, 1.0f / DimY));

            // Binds the vertex shader for the full-screen triangle used by every pass.
            device.Primitives.ApplyFullTriVS(context);
            
            //Advect Velocity
            m_shader.SelectTechnique("Advect");
            context.RenderTargetStack.Push( velocity2);
            m_shader.SetBySemantic("DISSIPATION", VelocityDissipation);
            m_shader.SetBySemantic("VELOCITYTEXTURE", velocity1.ShaderView);
            // Velocity is advected by itself, so the same texture is both the velocity and the
            // source.
            m_shader.SetBySemantic("SOURCETEXTURE", velocity1.ShaderView);
            m_shader.ApplyPass(context, 0);
            fulltri.Draw(context);
            context.RenderTargetStack.Pop();
            // Must happen before the next two passes so temperature and density are moved by the
            // already advected velocity.
            SwapVelocity();


            //Advect temp
            context.RenderTargetStack.Push( temperature2);
            m_shader.SetBySemantic("DISSIPATION", TemperatureDissipation);
            m_shader.SetBySemantic("VELOCITYTEXTURE", velocity1.ShaderView);
            m_shader.SetBySemantic("SOURCETEXTURE", temperature1.ShaderView);
            m_shader.ApplyPass(context, 0);
            fulltri.Draw(context);
            context.RenderTargetStack.Pop();
            SwapTemperature();

            //Advect density
            context.RenderTargetStack.Push( density2);
            m_shader.SetBySemantic("DISSIPATION", DensityDissipation);
            m_shader.SetBySemantic("VELOCITYTEXTURE", velocity1.ShaderView);
            m_shader.SetBySemantic("SOURCETEXTURE", density1.ShaderView);
            m_shader.ApplyPass(context, 0);
            fulltri.Draw(context);
            context.RenderTargetStack.Pop();
            SwapDensity();

            //Buyoancy and downward acceleration
            if (this.Buyoancy)
            {
                // Reads the advected velocity, density and temperature and writes a new velocity
                // into velocity2.
                context.RenderTargetStack.Push( velocity2);
                m_shader.SelectTechnique("Buoyancy");
                m_shader.SetBySemantic("VELOCITYTEXTURE", velocity1.ShaderView);
                m_shader.SetBySemantic("DENSITYTEXTURE", density1.ShaderView);
                m_shader.SetBySemantic("TEMPERATURETEXTURE", temperature1.ShaderView);
                m_shader.ApplyPass(context, 0);
                fulltri.Draw(context);
                context.RenderTargetStack.Pop();
                SwapVelocity();

                context.CleanUpPS();
            }

            // The pushed targets line up with the order of the textures handed to EmitDelegate:
            // temperature, density, then optionally velocity.
            if (ImpulseVelocity)
            {
                context.RenderTargetStack.Push( temperature2,  density2, velocity2);
            }
            else
            {
                context.RenderTargetStack.Push( temperature2,  density2);
            }

            // The delegate reads the current "1" textures while the "2" targets are bound as
            // outputs; the swaps below make its output current.
            this.EmitDelegate(context, temperature1, density1, velocity1);
            this.SwapTemperature();
            this.SwapDensity();
            if (ImpulseVelocity)
            {
                SwapVelocity();
            }
            // One Pop removes the whole group of targets pushed together above.
            context.RenderTargetStack.Pop();
            // Rebinds the full-triangle vertex shader because EmitDelegate drove the pipeline in
            // between.
            device.Primitives.ApplyFullTriVS(context);

            //Compute divergence
            context.RenderTargetStack.Push( divergence);
            // Divergence is taken from the velocity after emission, so injected impulses are
            // included in the pressure solve.
            m_shader.SelectTechnique("Divergence");
            m_shader.SetBySemantic("VELOCITYTEXTURE", velocity1.ShaderView);
            m_shader.ApplyPass(context, 0);
            fulltri.Draw(context);
            context.RenderTargetStack.Pop();

            //clear pressure
            pressure1.Clear(context, new Color4(0, 0, 0, 0));

            //Solve pressure 
            m_shader.SelectTechnique("Jacobi");
            // Each pass reads pressure1 and the fixed divergence, writes pressure2 and swaps, so
            // after any count pressure1 is the newest estimate.
            for (int i = 0; i < this.Iterations; i++)
            {
                context.RenderTargetStack.Push( pressure2);
                m_shader.SetBySemantic("PRESSURETEXTURE", pressure1.ShaderView);
                m_shader.SetBySemantic("DIVERGENCETEXTURE", divergence.ShaderView);
                m_shader.ApplyPass(context, 0);
                fulltri.Draw(context);
                context.RenderTargetStack.Pop();
                this.SwapPressure();
            }

            //Subtract pressure gradient to obtain
            //divergence free velocity field
            context.RenderTargetStack.Push( velocity2);
            // The technique name must match the shader's spelling exactly.
            m_shader.SelectTechnique("SubstractGradient");
            m_shader.SetBySemantic("PRESSURETEXTURE", pressure1.ShaderView);
            m_shader.SetBySemantic("VELOCITYTEXTURE", velocity1.ShaderView);
            m_shader.ApplyPass(context, 0);
            fulltri.Draw(context);
            context.RenderTargetStack.Pop();
            // Leaves the divergence-free field in velocity1, which the next Apply advects first.
            this.SwapVelocity();
        }

        /// <summary>
        /// Swaps references only; no texture data is copied on the GPU.
        /// </summary>
        private void SwapVelocity()
        {
            var temp = this.velocity1;
            this.velocity1 = this.velocity2;
            this.velocity2 = temp;
        }

        private void SwapTemperature()
        {
            var temp = this.temperature1;
            this.temperature1 = this.temperature2;
            this.temperature2 = temp;
        }

        private void SwapDensity()
        {
            var temp = this.density1;
            this.density1 = this.density2;
            this.density2 = temp;
        }

        private void SwapPressure()
        {
            var temp = this.pressure1;
            this.pressure1 = this.pressure2;
            this.pressure2 = temp;
        }

        /// <summary>
        /// Dispose Textures
        /// </summary>
        public void DisposeTextures()
        {
            // Null checks let this run before the first SetSize; the fields keep their disposed
            // objects until SetSize replaces them.
            if (velocity1 != null) velocity1.Dispose();
            if (velocity2 != null) velocity2.Dispose();
            if (temperature1 != null) temperature1.Dispose();
            if (temperature2 != null) temperature2.Dispose();
            if (density1 != null) density1.Dispose();
            if (density2 != null) density2.Dispose();
            if (pressure1 != null) pressure1.Dispose();
            if (pressure2 != null) pressure2.Dispose();
            if (divergence != null) divergence.Dispose();
        }

        /// <summary>
        /// Releases the nine render targets through DisposeTextures.
        /// </summary>
        public void Dispose()
        {
            this.DisposeTextures();
        }
        #region Fluid textures

        //velocity of the fluid
        //velocity1 is used as reading textures,
        //velocity2 is used as output texture.
        public DX11RenderTarget2D velocity1;
        /// <summary>
        /// The "2" targets are private write targets; the public "1" fields expose the current
        /// state to callers.
        /// </summary>
        DX11RenderTarget2D velocity2;

        //Temperature of the fluid
        public DX11RenderTarget2D temperature1;
        DX11RenderTarget2D temperature2;

        //Density of the fluid
        public DX11RenderTarget2D density1;
        DX11RenderTarget2D density2;

        //Pressure of the fluid
        public DX11RenderTarget2D pressure1;
        DX11RenderTarget2D pressure2;

        DX11RenderTarget2D divergence;
        #endregion

        /// <summary>
        /// Fluid2d effect instance obtained in the constructor; Apply selects its techniques by
        /// name.
        /// </summary>
        EffectInstance m_shader = null;
        IDxGeometry fulltri = null;

        /// <summary>
        /// Fixed grid cell size feeding the derived constants GRADIENTSCALE, ALPHA and INVCELLSIZE
        /// in Apply.
        /// </summary>
        float cellsize = 1.25f;  
        
        /// <summary>
        /// Dissipation of temperature
        /// </summary>
        public float TemperatureDissipation = 0.99f;

        /// <summary>
        /// Dissipation of velocity
        /// </summary>
        public float VelocityDissipation = 0.99f;

        /// <summary>
        /// Dissipation of density
        /// </summary>
        public float DensityDissipation = 0.9999f;

       /// <summary>
        /// Delegate to add density,impulse etc to the fluid
        /// </summary>
        public Action< RenderContext, IDxTexture2D, IDxTexture2D, IDxTexture2D> EmitDelegate;

        /// <summary>
        /// Loads the Fluid2d shader from "misc.fluids" with no macros; textures are not created
        /// until SetSize.
        /// </summary>
        public FluidSolver2d(RenderDevice device, IShaderManager shaderManager)
        {
            this.device = device;
                            
            //Get Shader Instance
            var element = new ShaderElement("misc.fluids", "Fluid2d", new ShaderMacro[0]);
            this.m_shader = shaderManager.GetShaderInstance(device, element);            
            
            //Get a geometry which represents a fullscreen triangle
            //we will pass this to the pipeline .
            this.fulltri = device.Primitives.FullScreenTriangle;
        }

    }
}
