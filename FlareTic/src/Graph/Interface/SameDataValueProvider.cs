/*
 * Reads the source pin's value directly on each access, with no conversion or caching, for a sink
 * of the same type.
 */
using FlareTic.API;

namespace FlareTic.Graph.Interface
{
    public class SameDataValueProvider<T> : ISinkDataProvider<T>
    {
        readonly AbstractGenericSourcePin<T> pin;

        public SameDataValueProvider(AbstractGenericSourcePin<T> pin)
        {
            this.pin = pin;
        }
        
        public T Value
        {
            get { return pin.Value ; }
        }
    }
}
