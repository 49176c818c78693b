/*
 * Gives a sink the source pin's raw value passed through a type converter and cast to T on each
 * read, with nothing cached; the cast throws if the converter's result is not a T.
 */
using FlareTic.API;

namespace FlareTic.Graph.Interface
{
    public class ConverterValueProvider<T> : ISinkDataProvider<T>
    {
        readonly IDataSourcePinInstance pin;
        readonly ITypeConverter converter;

        public ConverterValueProvider(IDataSourcePinInstance pin, ITypeConverter converter)
        {
            this.pin = pin;
            this.converter = converter;
        }
        
        public T Value
        {
            get { return (T)converter.Convert(pin.RawValue); }
        }
    }
}
