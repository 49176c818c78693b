using System;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Engine.Converters;

namespace FlareTic.Graph.Interface
{
    /// <summary>
    /// An output pin holding the value its node wrote last.
    /// </summary>
    public abstract class AbstractGenericSourcePin<T> : IDataSourcePinInstance
    {
        public string Name { get; set; }

        public T Value { get; set; }

        public object RawValue
        {
            get { return Value; }
        }

        public ePinDirection Direction
        {
            get { return ePinDirection.Output; }
        }

        public Type DataType
        {
            get { return typeof(T); }
        }

        public void Connect(IDataPinInstance other)
        {
        }

        public void Disconnect(IDataPinInstance other)
        {
        }
    }

    public class GenericDataSourcePin<T> : AbstractGenericSourcePin<T>
    {
    }

    /// <summary>
    /// An input pin. Connected, it reads its source, through a converter when its type does not
    /// accept the source's; otherwise it gives its default value.
    /// </summary>
    public class GenericDataSinkPin<T> : IDataPinInstance, ITypeConvertible
    {
        private ISinkDataProvider<T> fallback = new NullValueProvider<T>();
        private ISinkDataProvider<T> provider;

        public GenericDataSinkPin()
        {
            this.provider = fallback;
        }

        public string Name { get; set; }

        public ePinDirection Direction
        {
            get { return ePinDirection.Input; }
        }

        public Type DataType
        {
            get { return typeof(T); }
        }

        public T Value
        {
            get { return provider.Value; }
        }

        public bool IsConnected { get; private set; }

        public ITypeConverter Converter { get; private set; }

        public void SetDefault(T value)
        {
            this.fallback = new PersistedValueProvided<T>(value);
            if (!IsConnected) this.provider = fallback;
        }

        public void Connect(IDataPinInstance other)
        {
            var same = other as AbstractGenericSourcePin<T>;
            if (same != null)
            {
                this.provider = new SameDataValueProvider<T>(same);
            }
            else if (typeof(T).IsAssignableFrom(other.DataType))
            {
                // An output of a type this input accepts as it is (DataPin allows the link) is read
                // without a converter; none is registered for such pairs.
                this.provider = new ConverterValueProvider<T>((IDataSourcePinInstance)other, new FuncConverter<T, T>(v => v, false, ""));
            }
            else
            {
                this.Converter = TypeConverterRegistry.Registry.GetConverter(other.DataType, typeof(T));
                this.provider = new ConverterValueProvider<T>((IDataSourcePinInstance)other, this.Converter);
            }
            this.IsConnected = true;
        }

        public void Disconnect(IDataPinInstance other)
        {
            this.provider = fallback;
            this.Converter = null;
            this.IsConnected = false;
        }
    }

    /// <summary>
    /// An event input that tells its node when an event pin is linked to it or unlinked.
    /// </summary>
    public class EventCollectorPin : IEventCollectorPin
    {
        public string Name { get; set; }

        public ePinDirection Direction
        {
            get { return ePinDirection.Input; }
        }

        public event Action<IEventPinInstance> OnConnect;
        public event Action<IEventPinInstance> OnDisconnect;

        public void RaiseConnect(IEventPinInstance pin)
        {
            if (OnConnect != null) OnConnect(pin);
        }

        public void RaiseDisconnect(IEventPinInstance pin)
        {
            if (OnDisconnect != null) OnDisconnect(pin);
        }
    }

    public class EventSourcePin<T> : IEventSourcePin<T>
    {
        public string Name { get; set; }

        public ePinDirection Direction
        {
            get { return ePinDirection.Output; }
        }
    }

    public class EventSinkPin<T> : IEventSinkPin<T>
    {
        public string Name { get; set; }

        public ePinDirection Direction
        {
            get { return ePinDirection.Input; }
        }
    }
}
