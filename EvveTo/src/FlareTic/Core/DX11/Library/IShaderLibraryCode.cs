namespace FlareTic.Core.DX11.Library
{
    /// <summary>
    /// Marks a shader library; the app registers every class that implements it.
    /// </summary>
    public interface IShaderLibraryCode
    {
    }
}
