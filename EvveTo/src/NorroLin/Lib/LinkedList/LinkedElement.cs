/*
 * Eight-byte sequential node with a 32-bit Id field and a 32-bit Next field.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SharpDX;

namespace NorroLin.Lib.LinkedList
{
    [StructLayout(LayoutKind.Sequential)]
    public struct LinkedElement
    {
        public uint Id;    // 00 - 04 R32
        public uint Next;  // 04 - 08 R32
    }
}
