/*
 * Runs an input mesh through a fixed effect loaded at Initialize and captures the result with
 * stream output into a pooled position-plus-normal vertex buffer. Subclasses supply the effect
 * name and a Prepare step that sets their parameters before each draw. Each Modify releases the
 * previous output buffer and locks a new one sized by Properties.ElementCount.
 */
using System;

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
    public abstract class AbstractStreamOutModifier<T> : IModifierObject<T> where T : StreamOutModifierProperties
    {

        protected RenderDevice device;
        protected IShaderManager shaderManager;
        protected EffectInstance shaderInstance;

        private DX11VertexBuffer lastgeometry;
        private SharpDX.Direct3D11.InputLayout layout;

        public Func<bool> UpdateProperties { get; set; }

        public T Properties { get; set; }


        public void Initialize(RenderDevice device, IShaderManager shaderManager)
        {
            this.device = device;

            this.shaderManager = shaderManager;
            // The effect comes from the "modifiers.streamout" group under the subclass's
            // ShaderName. Technique 0 is selected once here, and Prepare may still change state
            // per draw.
            ShaderElement elem = new ShaderElement("modifiers.streamout", this.ShaderName, null);

            shaderInstance = shaderManager.GetShaderInstance(device, elem);
            shaderInstance.SelectTechnique(0);
            this.OnInitialize();
        }

        protected abstract string ShaderName { get; }

        protected abstract void OnInitialize();

        /// <summary>
        /// Required here, unlike in the host variant. It runs after the input is bound and before
        /// pass 0 is applied, so state it sets, such as topology, overrides what Bind set.
        /// </summary>
        protected abstract void Prepare(RenderContext context);

        public IDxGeometry Modify(RenderContext context,IDxGeometry geometry, IModifierObject parentmodifier)
        {
            DX11VertexGeometry result = null;
            // Releases the previous call's buffer, so a geometry returned earlier should be
            // treated as valid only until the next Modify.
            if (this.lastgeometry != null)
            {
                device.ResourcePool.Unlock(lastgeometry);
            }
            if (layout != null)
            {
                layout.Dispose();
            }

            // An input whose layout does not fit pass 0's signature is returned unchanged.
            bool valid = geometry.ValidateLayout(shaderInstance.GetPass(0).Description.Signature, ref layout);
            if (!valid) return geometry;
            result = new DX11VertexGeometry(device);

            result.AssignDrawer(new DX11VertexAutoDrawer());
            result.Topology = PrimitiveTopology.TriangleList;
            result.VerticesCount = Properties.ElementCount;


            result.InputLayout = Pos3Norm3Vertex.Layout;
            result.VertexSize = Pos3Norm3Vertex.VertexSize;

            lastgeometry = device.ResourcePool.LockVertexBuffer<Pos3Norm3Vertex>(Properties.ElementCount, eVertexBufferWriteMode.AppendOnly);
            result.VertexBuffer = lastgeometry.Buffer;


            context.ClearShaderStages();
            context.Context.StreamOutput.SetTarget(lastgeometry.Buffer, 0);
            geometry.Bind(context, layout);
            this.Prepare(context);
            shaderInstance.ApplyPass(context, 0);
            geometry.Draw(context);
            // Unbinds the stream output target so the filled buffer can then be used as vertex
            // input.
            context.Context.StreamOutput.SetTargets(null);


            return result;
        }

        public void Dispose()
        {
            if (this.shaderInstance != null) this.shaderInstance.Dispose();
            if (this.layout != null) this.layout.Dispose();
            if (this.lastgeometry != null)
            {
                device.ResourcePool.Unlock(lastgeometry);
            }
        }
    }
}
