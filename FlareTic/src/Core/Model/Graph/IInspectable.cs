namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// Marks what an inspector can show.
    /// </summary>
    public interface IInspectable
    {
    }
}
