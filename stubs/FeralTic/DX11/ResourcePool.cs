// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
using System.Collections.Generic;
using FeralTic.DX11.Geometry;
using FeralTic.DX11.Resources;

namespace FeralTic.DX11
{
    /// <summary>
    /// Pool of temporary buffers (RenderDevice.ResourcePool). Each lock makes a new stand-in
    /// buffer; Locked holds the ones not yet unlocked.
    /// </summary>
    public class ResourcePool
    {
        private readonly DxDevice device;

        public ResourcePool(DxDevice device)
        {
            this.device = device;
            this.Locked = new List<IDxResource>();
        }

        /// <summary>
        /// Resources locked and not unlocked yet, in lock order.
        /// </summary>
        public List<IDxResource> Locked { get; private set; }

        public int LockCount { get; private set; }

        public int UnlockCount { get; private set; }

        public DX11VertexBuffer LockVertexBuffer<T>(int count, eVertexBufferWriteMode mode) where T : struct
        {
            DX11VertexBuffer buffer = DX11VertexBuffer.Create<T>(this.device, count, mode);
            this.Locked.Add(buffer);
            this.LockCount++;
            return buffer;
        }

        public DX11ResourcePoolEntry<DX11StructuredBuffer> LockStructuredBuffer(int stride, int count, eDxBufferMode mode)
        {
            DX11StructuredBuffer buffer = DX11StructuredBuffer.CreateWriteable(this.device, count, stride, mode);
            this.Locked.Add(buffer);
            this.LockCount++;
            return new DX11ResourcePoolEntry<DX11StructuredBuffer>(buffer);
        }

        public void Unlock(IDxResource resource)
        {
            this.Locked.Remove(resource);
            this.UnlockCount++;
        }
    }

    public class DX11ResourcePoolEntry<T> where T : IDxResource
    {
        public DX11ResourcePoolEntry(T element)
        {
            this.Element = element;
        }

        public T Element { get; private set; }
    }
}
