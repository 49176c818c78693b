/*
 * Base for particle colliders that run a compute effect from the "particles.compute.colliders"
 * group. The effect is chosen by the subclass's ShaderName. Initialize loads the effect and then
 * calls OnInitialize. Apply checks Properties.Enabled and hands the particle system and collision
 * buffer to the subclass's ApplyCollider. Dispose releases the effect and then calls OnDispose.
 */
using System;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

using FeralTic.DX11;
using FeralTic.DX11.Resources;
using FeralTic.Addons.Effects;

namespace EvveTo.Particles
{
    public abstract class AbstractParticleCollider<T> : IParticleColliderObject
        where T : ParticleColliderProperties
    {
        protected RenderDevice device;
        public T Properties { get; set; }
        public Func<bool> UpdateProperties { get; set; }

        /// <summary>
        /// Loaded in Initialize and released in Dispose, so subclasses can use it only between
        /// those calls.
        /// </summary>
        protected EffectInstance ShaderInstance { get; private set; }

        protected abstract string ShaderName { get; }

        public abstract eParticleColliderType ColliderType { get; }

        protected virtual void OnInitialize()
        { 
            
        }

        protected virtual void OnDispose()
        { 
            
        }

        public void Initialize(RenderDevice device, IShaderManager shaderManager)
        {
            this.device = device;


            ShaderElement elem = new ShaderElement("particles.compute.colliders", ShaderName);
            this.ShaderInstance = shaderManager.GetShaderInstance(this.device, elem);



            this.OnInitialize();
        }

        protected abstract void ApplyCollider(RenderContext context, ParticleSystem particles,
            DX11StructuredBuffer collisionbuffer);


        public void Apply(RenderContext context, ParticleSystem particles, DX11StructuredBuffer collisionbuffer)
        {
            // A disabled collider dispatches nothing and leaves the particle and collision buffers
            // untouched. Properties must be set before Apply.
            if (!this.Properties.Enabled)
            {
                return;
            }


            this.ApplyCollider(context, particles, collisionbuffer);


        }

        /// <summary>
        /// The base effect is released before OnDispose runs, so subclass cleanup should not use
        /// ShaderInstance.
        /// </summary>
        public void Dispose()
        {
            if (this.ShaderInstance != null) this.ShaderInstance.Dispose();
            this.OnDispose();
        }
    }
}
