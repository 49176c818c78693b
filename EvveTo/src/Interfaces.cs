/*
 * Declares what a post processor reads from its host, what a camera exposes (clip planes, view and
 * projection matrices and their inverses), and a callback that asks a scene to render with a
 * camera, a context and a render mode hint.
 */
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using SharpDX;

namespace EvveTo
{
    public interface IPostProcessorHost
    {
        DX11DepthStencil DepthStencil { get; }
        IDxTexture2D ColorTexture { get; }
    }

    public interface ICameraObject
    {
        float NearPlane { get; }
        float FarPlane { get; }
        Matrix View { get; }
        Matrix Projection { get; }
        Matrix ViewProjection { get; }
        Matrix InverseView { get; }
        Matrix InverseProjection { get; }
        Matrix InverseViewProjection { get; }
    }
    public delegate void SceneRenderRequestDelegate(ICameraObject camera, RenderContext context, eRenderMode hint);
}
