// Stand-in for the FeralTic DX11 renderer library (not available): keeps what it is given, draws nothing.
// SaveToFile writes the kept texel bytes as a plain binary dump, not an image file.
using System.IO;

namespace FeralTic.DX11.Resources
{
    public static class TextureLoader
    {
        /// <summary>
        /// Writes the bytes last written to the texture (its raw texels, in order, no header) to
        /// path. A texture that was never written gives an empty file.
        /// </summary>
        public static void SaveToFile(DxDevice device, RenderContext context, DX11Texture1D texture, string path)
        {
            byte[] bytes = texture.DataBytes;
            if (bytes == null) bytes = new byte[0];
            File.WriteAllBytes(path, bytes);
        }
    }
}
