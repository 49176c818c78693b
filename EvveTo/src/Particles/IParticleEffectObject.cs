using FeralTic.DX11;
using System;

namespace EvveTo.Particles
{
    //Base class for a particle acting object
    public interface IParticleEffectObject : IDxResource
    {
        Func<bool> UpdateProperties { get; set; }
        void Initialize(RenderDevice device, IShaderManager shaderManager);
    }
}
