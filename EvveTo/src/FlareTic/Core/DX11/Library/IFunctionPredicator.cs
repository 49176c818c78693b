namespace FlareTic.Core.DX11.Library
{
    /// <summary>
    /// Marks a function predicator; the app registers every class that implements it, one shared
    /// instance each.
    /// </summary>
    public interface IFunctionPredicator
    {
    }
}
