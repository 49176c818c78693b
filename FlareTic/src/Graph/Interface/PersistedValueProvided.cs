/*
 * Yields the fixed value given at construction, the same one on every read.
 */
using FlareTic.API;
using FlareTic.Core.IO.Serialization;

namespace FlareTic.Graph.Interface
{
    public class PersistedValueProvided<T> : ISinkDataProvider<T>
    {
        readonly T value;

        public PersistedValueProvided(T value)
        {
            this.value = value;
        }
        public T Value
        {
            get { return value; }
        }
    }
}
