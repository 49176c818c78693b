/*
 * Enums for the render pass mode and for whether shaders come from a folder or from resources.
 */
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace EvveTo
{
    public enum eRenderMode
    {
        Forward,
        MRT,
        Shadow,
        DepthPrePass
    }
    public enum eShaderStore
    {
        Folder,
        Resource
    }
}
