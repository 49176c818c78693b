/*
 * Turns an input mesh into a new vertex buffer on the GPU by running it through a generated effect
 * whose output is captured with Direct3D 11 stream output. The effect is built from host shader
 * text plus up to three pluggable sub-shaders: a displacer (required for any output), an optional
 * operator and an optional direction. The sub-shaders are spliced into placeholder include lines.
 * Assigning a sub-shader, or a sub-shader raising WantRecompile, only sets a flag. The effect is
 * then rebuilt lazily at the start of the next Modify, so Initialize must run before Modify. Each
 * Modify locks one pooled vertex buffer for its output and releases the previous call's buffer.
 */
using System;
using System.Collections.Generic;


using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;


using FeralTic.Addons.Effects;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using FeralTic.DX11.Geometry;

using EvveTo.Modules.SubShaders;

namespace EvveTo.Modules.Modifiers.StreamOut
{
    public abstract class AbstractStreamOutHostModifier<T> : IModifierObject<T> where T : StreamOutModifierProperties
    {

        protected RenderDevice device;
        protected IShaderManager shaderManager;
        protected ISubShader subdisplacer;
        protected ISubShader suboperator;
        protected ISubShader subdirection;
        /// <summary>
        /// Set by any sub-shader assignment and by WantRecompile. Cleared only after Modify has
        /// called CompileShader, so several changes between frames cost one compile.
        /// </summary>
        private bool recompileneeded = false;
        protected abstract string ShaderHostName { get; }
        protected abstract bool AllowDirection { get; }
        protected abstract bool AllowOperator { get; }

        /// <summary>
        /// Pool buffer locked by the latest Modify. The result returned by that call points at its
        /// Buffer, and it is unlocked at the start of the next Modify or in Dispose.
        /// </summary>
        private DX11VertexBuffer lastgeometry;
        /// <summary>
        /// Input layout matching the incoming geometry to pass 0's signature; it is disposed and
        /// rebuilt through ValidateLayout on every Modify.
        /// </summary>
        private SharpDX.Direct3D11.InputLayout layout;

        public Func<bool> UpdateProperties { get; set; }
        
        public T Properties { get; set; }


        protected string HostCode { get; private set; }
        protected EffectInstance ShaderInstance { get; private set; }

        /// <summary>
        /// Assigning the instance already held returns at once, so the handler is never attached
        /// twice and no recompile is queued. Unlike the other two slots, the displacer has no Allow
        /// flag. Passing null detaches the old sub-shader and leaves the slot empty.
        /// </summary>
        public void AssignDisplacer(ISubShader displacer)
        {
            if(subdisplacer==displacer)return;

            if (subdisplacer != null)
            {
                subdisplacer.WantRecompile -= this.WantRecompile;
            }
            subdisplacer = displacer;

            if (subdisplacer != null)
            {
                subdisplacer.WantRecompile += this.WantRecompile;
            }
            recompileneeded = true;
        }

        public void AssignOperator(ISubShader op)
        {
            // When AllowOperator is false nothing is stored, so suboperator stays null and the
            // operator code path is never compiled in.
            if(suboperator==op || !AllowOperator)return;

            if (suboperator != null)
            {
                suboperator.WantRecompile -= this.WantRecompile;
            }
            suboperator = op;

            if (suboperator != null)
            {
                suboperator.WantRecompile += this.WantRecompile;
            }
            recompileneeded = true;
        }

        public void AssignDirection(ISubShader direction)
        {
            // Same pattern as AssignOperator, gated by AllowDirection; a refused direction leaves
            // subdirection null.
            if(subdirection==direction || !AllowDirection)return;

            if (subdirection != null)
            {
                subdirection.WantRecompile -= this.WantRecompile;
            }
            subdirection = direction;

            if (subdirection != null)
            {
                subdirection.WantRecompile += this.WantRecompile;
            }
            recompileneeded = true;
        }

        /// <summary>
        /// Shared handler for all three sub-shaders; it only marks the effect stale, and the
        /// rebuild happens in the next Modify.
        /// </summary>
        void WantRecompile(object sender, EventArgs e)
        {
            recompileneeded = true;
        }

        public void Initialize(RenderDevice device, IShaderManager shaderManager)
        {
            this.device = device;
            this.shaderManager = shaderManager;
            // Host text is looked up under "modifiers.auto." plus the subclass name, for example
            // "modifiers.auto.Decimate"; CompileShader registers the built effect under the same
            // key.
            this.HostCode = shaderManager.GetShaderHostCode("modifiers.auto."+ShaderHostName);
            this.OnInitialize();
        }

        protected abstract void OnInitialize();

        /// <summary>
        /// Hook run after the input geometry is bound and before pass 0 is applied. Subclasses use
        /// it to pick a technique or set effect variables for this draw.
        /// </summary>
        protected virtual void Prepare(RenderContext context)
        {
            
        }

        public IDxGeometry Modify(RenderContext context,IDxGeometry geometry, IModifierObject parentmodifier)
        {
            // Without a displacer no effect exists, so the input geometry is returned untouched
            // and no buffer is locked.
            if (subdisplacer == null) return geometry;

            if (recompileneeded)
            {
                this.CompileShader();
                recompileneeded = false;
            }
            
            DX11VertexGeometry result = null;
            // Releases the buffer the previous result was built on, so a geometry returned by an
            // earlier call should be treated as valid only until the next Modify.
            if (this.lastgeometry != null)
            {
                device.ResourcePool.Unlock(lastgeometry);
            }
            if (layout != null)
            {
                layout.Dispose();
            }

            // Returns the input unchanged when its vertex elements cannot feed pass 0's input
            // signature.
            bool valid = geometry.ValidateLayout(ShaderInstance.GetPass(0).Description.Signature, ref layout);
            if (!valid) return geometry;
            result = new DX11VertexGeometry(device);

            result.AssignDrawer(new DX11VertexAutoDrawer());
            result.Topology = PrimitiveTopology.TriangleList;
            // ElementCount is both the recorded vertex count and, below, the capacity of the
            // output buffer.
            result.VerticesCount = this.Properties.ElementCount;


            // Output always uses the position-plus-normal vertex format, whatever format the input
            // had.
            result.InputLayout = Pos3Norm3Vertex.Layout;
            result.VertexSize = Pos3Norm3Vertex.VertexSize;

            // Direct3D 11 stream output stops writing once the target is full, so ElementCount
            // caps how many vertices are produced.
            lastgeometry = device.ResourcePool.LockVertexBuffer<Pos3Norm3Vertex>(Properties.ElementCount, eVertexBufferWriteMode.AppendOnly);
            result.VertexBuffer = lastgeometry.Buffer;




            //set shader
            subdisplacer.Apply(this.ShaderInstance);

            // Each sub-shader writes its own parameters into the effect. The displacer is applied
            // first, then direction, then operator.
            if (subdirection != null)
            {
                subdirection.Apply(this.ShaderInstance);
            }

            if (suboperator != null)
            {
                suboperator.Apply(this.ShaderInstance);
            }

            // Clears stages left from earlier rendering so that only what pass 0 sets takes part
            // in the capture.
            context.ClearShaderStages();
            // Offset 0 makes the output start at the beginning of the freshly locked buffer.
            context.Context.StreamOutput.SetTarget(lastgeometry.Buffer, 0);
            geometry.Bind(context, layout);
            this.Prepare(context);
            ShaderInstance.ApplyPass(context, 0);
            geometry.Draw(context);
            // Unbinds the stream output target so the buffer can later be bound as a vertex
            // buffer, which Direct3D 11 does not allow while it is still an output.
            context.Context.StreamOutput.SetTargets(null);


            return result;
        }

        /// <summary>
        /// Builds effect source by plain text substitution on HostCode. Sub-shader code is
        /// concatenated in the order displacer, direction, operator, with their defines collected
        /// in the same order.
        /// </summary>
        private void CompileShader()
        {
            // The previous effect is released before a new one is requested.
            if (this.ShaderInstance != null) this.ShaderInstance.Dispose();
            if (this.subdisplacer != null)
            {
                List<ShaderMacro> macro = new List<ShaderMacro>();


                string shadertxt = this.HostCode;

                string subshaders = "";
                if (subdisplacer != null)
                {
                    subshaders += this.subdisplacer.BaseCode;
                    macro.AddRange(this.subdisplacer.Defines);
                }

                if (subdirection != null)
                {
                    subshaders += this.subdirection.BaseCode;
                    macro.AddRange(this.subdirection.Defines);
                }

                if (suboperator != null)
                {
                    subshaders += this.suboperator.BaseCode;
                    macro.AddRange(this.suboperator.Defines);
                }

                // The subshaders include marker is replaced with the sub-shaders' function bodies,
                // so the call lines inserted below can reach them.
                shadertxt = shadertxt.Replace("#include <subshaders.fxh>", subshaders);

                if (this.suboperator != null)
                {
                    macro.Add(new ShaderMacro("USE_OPERATOR", "1"));
                    // With an operator named f this line becomes "dispamount = f(dispamount);".
                    // Without an operator the marker stays in the text and USE_OPERATOR is not
                    // defined.
                    shadertxt = shadertxt.Replace("#include <operator.fxh>", "dispamount = " + suboperator.FunctionName + "(dispamount);");
                }

                if (this.subdirection != null)
                {
                    macro.Add(new ShaderMacro("USE_DIRECTION", "1"));
                    // With a direction named g the marker becomes "p = g(p,n,dispamount);", which
                    // moves the position using the displacement amount.
                    shadertxt = shadertxt.Replace("#include <direction.fxh>", "p = " + subdirection.FunctionName + "(p,n,dispamount);");
                }

                // The displacer's result is stored in dispamount, the value the operator and
                // direction lines read.
                shadertxt = shadertxt.Replace("#include <dispfunction.fxh>", "dispamount = " + subdisplacer.FunctionName + "(p,iv);");

                this.ShaderInstance = shaderManager.GetHostShader(device, "modifiers.auto."+ShaderHostName, shadertxt, macro.ToArray());
            }
        }

        /// <summary>
        /// Dispose releases the effect and layout and the last locked buffer. The Assign calls with
        /// null return early when a slot is disallowed; that slot was already null.
        /// </summary>
        public void Dispose()
        {
            if (this.ShaderInstance != null) this.ShaderInstance.Dispose();
            if (this.layout != null) this.layout.Dispose();
            // Unhooks the sub-shaders so their recompile requests no longer reach this modifier.
            this.AssignDisplacer(null);
            this.AssignOperator(null);
            this.AssignDirection(null);
            if (this.lastgeometry != null)
            {
                device.ResourcePool.Unlock(lastgeometry);
            }
        }
    }
}
