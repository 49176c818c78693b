/*
 * Byte-for-byte sequential light records. DirectionalLight is two Vector3 values, 24 bytes. Point
 * and spot lights pair each Vector3 with a float so that every 16-byte group is filled: PointLight
 * is 32 bytes, and SpotLight is 48 bytes plus FovDecay, 52 in all.
 */
using System.Runtime.InteropServices;
using SharpDX;

namespace EvveTo.PostProcessing.Lights
{
    [StructLayout(LayoutKind.Sequential)]
    public struct DirectionalLight
    {
        public Vector3 Direction;
        public Vector3 Color;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 16)]
    public struct PointLight
    {
        public Vector3 Position;
        public float AttenuationStart;

        public Vector3 Color;
        public float AttenuationEnd;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 16)]
    public struct SpotLight
    {
        public Vector3 Position;
        public float AttenuationStart;
        public Vector3 Direction;
        public float AttenuationEnd;
        public Vector3 Color;
        public float Fov;

        public float FovDecay;
    }
}
