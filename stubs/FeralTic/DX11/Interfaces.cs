// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// The resource interfaces of the renderer.
using System;
using SharpDX.Direct3D11;

namespace FeralTic.DX11
{
    /// <summary>
    /// A renderer resource. It adds nothing to IDisposable.
    /// </summary>
    public interface IDxResource : IDisposable
    {
    }

    public interface IDxShaderResource : IDxResource
    {
        ShaderResourceView ShaderView { get; }
    }

    public interface IDxUnorderedResource : IDxShaderResource
    {
        UnorderedAccessView UnorderedView { get; }
    }

    public interface IDxTexture1D : IDxShaderResource
    {
        int Width { get; }
    }

    public interface IDxTexture2D : IDxShaderResource
    {
        int Width { get; }
        int Height { get; }
    }

    public interface IDxTexture3D : IDxShaderResource
    {
        int Width { get; }
        int Height { get; }
        int Depth { get; }
    }

    /// <summary>
    /// Something that can be bound as a render target (RenderTargetStack.Push).
    /// </summary>
    public interface IDxRenderTarget : IDxResource
    {
        RenderTargetView RenderView { get; }
    }

    /// <summary>
    /// A drawable geometry. The signature is the input signature of an effect pass
    /// (EffectInstance.GetPass(i).Description.Signature).
    /// </summary>
    public interface IDxGeometry : IDxResource
    {
        bool ValidateLayout(byte[] signature, ref InputLayout layout);
        void Bind(RenderContext ctx, InputLayout layout);
        void Draw(RenderContext ctx);
    }
}
