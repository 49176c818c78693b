namespace FlareTic.Core.DX11.Library
{
    /// <summary>
    /// Marks an optional handler; the app registers every class that implements it.
    /// </summary>
    public interface IOptionalHandler
    {
    }
}
