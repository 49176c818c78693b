/*
 * Base for particle emitters that each run one compute shader from the
 * "particles.compute.emitters" group, chosen by the subclass's ShaderName. Initialize must run
 * first: it stores the device, fetches the shader instance and then calls OnInitialize. Emit skips
 * disabled emitters and otherwise defers to DoEmit. Dispose releases the shader instance before
 * OnDispose.
 */
using System;
using SharpDX;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using FeralTic.Resources;

namespace EvveTo.Particles
{
    public abstract class AbstractParticleEmitter<T> : IParticleEmitterObject where T : ParticleEmitterProperties
    {
        protected RenderDevice device;
        
        protected abstract string ShaderName { get; }
        private T properties;
        private Func<bool> updateProperties;
        private EffectInstance instance;

        public T Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public Func<bool> UpdateProperties
        {
            get { return updateProperties; }
            set { updateProperties = value; }
        }

        public abstract bool IsIndirect { get; }

        protected EffectInstance ShaderInstance
        {
            get { return instance; }
            private set { instance = value; }
        }

        protected virtual void OnInitialize() { }
        protected virtual void OnDispose() { }

        public void Initialize(RenderDevice device, IShaderManager shaderManager)
        {
            // The device is stored before OnInitialize so that subclasses can create GPU resources
            // there.
            this.device = device;

            //get the shader object
            ShaderElement element = new ShaderElement("particles.compute.emitters", this.ShaderName);
            this.ShaderInstance = shaderManager.GetShaderInstance(device, element);

            OnInitialize();
        }

        protected abstract int DoEmit(RenderContext context,ParticleSystem particles);
        

        public int Emit(RenderContext context, ParticleSystem particles)
        {
            // A disabled emitter reports 0 emitted and never reaches DoEmit. Properties must be
            // set before this point.
            if (Properties.Enabled == false)
                return 0;

            return DoEmit(context, particles); 
        }

        public void Dispose()
        {
            // ShaderInstance is still null if Initialize never ran.
            if (this.ShaderInstance != null)
                this.ShaderInstance.Dispose();
            OnDispose();
        }
    }
}
