// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// Helper that turns the struct arrays written to stand-in resources into their raw bytes.
using System;
using System.Runtime.InteropServices;

namespace FeralTic.DX11.Resources
{
    internal static class StubData
    {
        /// <summary>
        /// The bytes the GPU resource would hold for these elements (marshalled layout, in order).
        /// </summary>
        public static byte[] ToBytes<T>(T[] data) where T : struct
        {
            if (data == null) return new byte[0];
            int size = Marshal.SizeOf(typeof(T));
            byte[] result = new byte[size * data.Length];
            IntPtr ptr = Marshal.AllocHGlobal(Math.Max(size, 1));
            try
            {
                for (int i = 0; i < data.Length; i++)
                {
                    Marshal.StructureToPtr(data[i], ptr, false);
                    Marshal.Copy(ptr, result, i * size, size);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return result;
        }
    }
}
