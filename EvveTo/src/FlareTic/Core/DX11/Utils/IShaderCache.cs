namespace FlareTic.Core.DX11.Utils
{
    /// <summary>
    /// Holds shader source by key; null when it holds none.
    /// </summary>
    public interface IShaderCache
    {
        string GetCode(string key);
    }
}
