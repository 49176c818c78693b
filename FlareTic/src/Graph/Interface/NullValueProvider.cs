/*
 * Always yields default(T): null for reference types, zero or false for value types.
 */
using FlareTic.API;
using FlareTic.Core.IO.Serialization;

namespace FlareTic.Graph.Interface
{
    public class NullValueProvider<T> : ISinkDataProvider<T>
    {
        public T Value
        {
            get { return default(T); }
        }
    }
}
