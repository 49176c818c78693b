// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// No Direct3D11 device is created.
using System;

namespace FeralTic.DX11
{
    /// <summary>
    /// Stand-in for FeralTic's device base class. Every resource factory takes a DxDevice.
    /// </summary>
    public class DxDevice : IDisposable
    {
        /// <summary>
        /// The Direct2D factory. Always null here: a real SharpDX.Direct2D1.Factory needs the
        /// native d2d1.dll (Windows only). The project only registers it as a service, so
        /// resolving SharpDX.Direct2D1.Factory from the container fails (null from a delegate).
        /// </summary>
        public SharpDX.Direct2D1.Factory D2DFactory
        {
            get { return null; }
        }

        /// <summary>
        /// True once Dispose has been called.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
