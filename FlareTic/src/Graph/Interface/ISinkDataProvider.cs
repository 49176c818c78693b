/*
 * Read-only provider of a value of type T.
 */
namespace FlareTic.Graph.Interface
{
    public interface ISinkDataProvider<T>
    {
        T Value { get; }
    }
}
