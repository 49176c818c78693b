/*
 * Declares per-attribute access to particle storage as a shader resource view, an unordered access
 * view or the underlying buffer.
 */
using SharpDX.Direct3D11;
using FeralTic.DX11;

namespace EvveTo.Modules.Particles
{
    // Particle attribute datastore 
    public interface IParticleDataStore
    {
        ShaderResourceView GetShaderView(ParticleAttribute attribute);
        UnorderedAccessView GetUnorderedView(ParticleAttribute attribute);
        IDxUnorderedResource GetBuffer(ParticleAttribute attribute);
    }
}
