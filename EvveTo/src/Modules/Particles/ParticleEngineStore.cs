/*
 * Allocates one GPU structured buffer per particle attribute and hands out its shader-resource and
 * unordered-access views by attribute key. ParticleDataStore builds the buffers from
 * ParticleSystemProperties. Position, initial position, velocity and force always exist; every
 * other attribute exists only when its flag is on. Its Buffers sequence has the shape the internal
 * ParticleRegionDataStore constructor takes, so a region store exposes a window of the same
 * attributes through the same IParticleDataStore lookups. The extension methods are shorthand for
 * the common lookups, and each store disposes the objects it created.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX.Direct3D11;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvveTo.Modules.Particles
{
    public class ParticleDataStore : IParticleDataStore, IDisposable
    {
        /// <summary>
        /// Keyed by attribute. An attribute whose flag was off at construction has no entry, so any
        /// lookup for it throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<ParticleAttribute, DX11StructuredBuffer> attributeBuffers;
        /// <summary>
        /// All allocation happens here. The device must be usable, and properties.ParticleCount
        /// must be at least 1, which the ParticleSystemProperties setter enforces.
        /// </summary>
        public ParticleDataStore(DxDevice device, ParticleSystemProperties properties)
        {
            attributeBuffers = new Dictionary<ParticleAttribute, DX11StructuredBuffer>();
            // Every buffer gets properties.ParticleCount elements, so index i in each buffer
            // describes the same particle. The element type (Vector3, Vector4, float or int) sets
            // the per-particle stride.
            attributeBuffers.Add(ParticleAttribute.InitialPosition, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                properties.ParticleCount));
            
            attributeBuffers.Add(ParticleAttribute.Position, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                properties.ParticleCount));
            
            attributeBuffers.Add(ParticleAttribute.Velocity, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                properties.ParticleCount));
            
            attributeBuffers.Add(ParticleAttribute.Force, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                properties.ParticleCount));


            // Optional attributes are decided once, here. Changing the flags afterwards does not
            // affect this store; a new store has to be built.
            if (properties.EnableAge)
            {
                attributeBuffers.Add(ParticleAttribute.Age, DX11StructuredBuffer.CreateWriteable<float>(device,
                    properties.ParticleCount));
            }

            if (properties.EnableColor)
            {
                attributeBuffers.Add(ParticleAttribute.Color, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector4>(device,
                    properties.ParticleCount));
            }

            if (properties.EnableEmitterID)
            {
                attributeBuffers.Add(ParticleAttribute.EmitterID, DX11StructuredBuffer.CreateWriteable<int>(device,
                    properties.ParticleCount));
            }

            if (properties.EnableMisc)
            {
                attributeBuffers.Add(ParticleAttribute.Misc, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector4>(device,
                    properties.ParticleCount));
            }

            if (properties.EnableNormals)
            {
                attributeBuffers.Add(ParticleAttribute.Normals, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                    properties.ParticleCount));
            }
            // One flag enables three buffers: rotation, rotation velocity and rotation force,
            // which the simulation binds together.
            if (properties.EnableRotation)
            {
                attributeBuffers.Add(ParticleAttribute.Rotation, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                    properties.ParticleCount));
                attributeBuffers.Add(ParticleAttribute.RotationVelocity, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                    properties.ParticleCount));
                attributeBuffers.Add(ParticleAttribute.RotationForce, DX11StructuredBuffer.CreateWriteable<SharpDX.Vector3>(device,
                    properties.ParticleCount));
            }

            if (properties.EnableSize)
            {
                attributeBuffers.Add(ParticleAttribute.Size, DX11StructuredBuffer.CreateWriteable<float>(device,
                    properties.ParticleCount));
            }

        }

        /// <summary>
        /// Throws KeyNotFoundException for an attribute that was not allocated. GetUnorderedView
        /// and GetBuffer behave the same way.
        /// </summary>
        public ShaderResourceView GetShaderView(ParticleAttribute attribute)
        {
            return attributeBuffers[attribute].ShaderView;
        }

        public UnorderedAccessView GetUnorderedView(ParticleAttribute attribute)
        {
            return attributeBuffers[attribute].UnorderedView;
        }

        public IDxUnorderedResource GetBuffer(ParticleAttribute attribute)
        {
            return attributeBuffers[attribute];
        }


        /// <summary>
        /// Lazily projects the dictionary into tuples, so each enumeration walks the current
        /// entries again. This is the sequence the ParticleRegionDataStore constructor consumes.
        /// </summary>
        public IEnumerable<Tuple<ParticleAttribute, DX11StructuredBuffer>> Buffers
        {
            get { return attributeBuffers.Select(pair => new Tuple<ParticleAttribute, DX11StructuredBuffer>(pair.Key, pair.Value)); }
        }

        /// <summary>
        /// Disposes each buffer, but the dictionary keeps its entries, so the store must not be
        /// used for lookups afterwards.
        /// </summary>
        public void Dispose()
        {
            foreach (var buf in attributeBuffers.Values)
            {
                buf.Dispose();
            }
        }

    }

    /// <summary>
    /// The Rotation, RotationVelocity, RotationForce and Age variants throw KeyNotFoundException
    /// when the store was built with those flags off.
    /// </summary>
    public static class ParticleDataStoreExtensions
    {
        public static ShaderResourceView PositionSRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.Position);
        }

        public static UnorderedAccessView PositionUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.Position);
        }

        public static ShaderResourceView VelocitySRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.Velocity);
        }

        public static UnorderedAccessView VelocityUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.Velocity);
        }


        public static ShaderResourceView ForceSRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.Force);
        }

        public static UnorderedAccessView ForceUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.Force);
        }

        public static ShaderResourceView RotationSRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.Rotation);
        }

        public static UnorderedAccessView RotationUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.Rotation);
        }

        public static ShaderResourceView RotationVelocitySRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.RotationVelocity);
        }

        public static UnorderedAccessView RotationVelocityUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.RotationVelocity);
        }


        public static ShaderResourceView RotationForceSRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.RotationForce);
        }

        public static UnorderedAccessView RotationForceUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.RotationForce);
        }


        public static ShaderResourceView AgeSRV(this IParticleDataStore data)
        {
            return data.GetShaderView(ParticleAttribute.Age);
        }

        public static UnorderedAccessView AgeUAV(this IParticleDataStore data)
        {
            return data.GetUnorderedView(ParticleAttribute.Age);
        }

    }


    /// <summary>
    /// Exposes a sub-range of another store's buffers through the same IParticleDataStore
    /// interface, so code written against a full store can work on a window of particles.
    /// </summary>
    public class ParticleRegionDataStore : IParticleDataStore, IDisposable
    {
        private readonly Dictionary<ParticleAttribute, DX11StructuredBufferRegion> attributeBuffers;
        /// <summary>
        /// Builds one DX11StructuredBufferRegion per attribute from the same StartOffset and
        /// EndOffset, so all attributes share one window. A duplicate attribute in buffers makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        internal ParticleRegionDataStore(DxDevice device, IEnumerable<Tuple<ParticleAttribute, DX11StructuredBuffer>> buffers, int StartOffset, int EndOffset)
        {
            attributeBuffers = new Dictionary<ParticleAttribute, DX11StructuredBufferRegion>();
            foreach (var pair in buffers)
            {
                attributeBuffers.Add(pair.Item1, new DX11StructuredBufferRegion(device, pair.Item2, StartOffset, EndOffset));
                
            }
        }

        public ShaderResourceView GetShaderView(ParticleAttribute attribute)
        {
            return attributeBuffers[attribute].ShaderView;
        }

        public UnorderedAccessView GetUnorderedView(ParticleAttribute attribute)
        {
            return attributeBuffers[attribute].UnorderedView;
        }

        /// <summary>
        /// Returns the region wrapper itself rather than the buffer it was built from.
        /// </summary>
        public IDxUnorderedResource GetBuffer(ParticleAttribute attribute)
        {
            return attributeBuffers[attribute];
        }

        /// <summary>
        /// Disposes each region object this store created.
        /// </summary>
        public void Dispose()
        {
            foreach (var buf in attributeBuffers.Values)
            {
                buf.Dispose();
            }
        }
    }

}
