/*
 * Links data pins by deferring direction, type and the link itself to the pin instance it wraps.
 * AllowConnect decides whether a link may be made, and Connect then records it in the base list
 * and passes it on to both instances.
 */
using System;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Engine.Converters;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// A pin that carries a value, held by its pin instance.
    /// </summary>
    public class DataPin : Pin
    {
        public DataPin(string name, Node node, int x, int y, IDataPinInstance instance, bool h)
            : base(name, node, x, y)
        {
            this.Instance = instance;
        }

        public IDataPinInstance Instance { get; private set; }

        public override ePinDirection Direction
        {
            get { return Instance.Direction; }
        }

        public override ePinType PinType
        {
            get { return ePinType.Data; }
        }

        public override IPinInstance RawInstance
        {
            get { return Instance; }
        }

        public override Type SystemType
        {
            get { return Instance.DataType; }
        }

        /// <summary>
        /// An input takes one link, from an output whose type it reads as is or through a converter.
        /// </summary>
        public override bool AllowConnect(Pin other)
        {
            if (!base.AllowConnect(other)) return false;

            // Sorts the pair into source (the output) and sink (the input), whichever pin the call
            // was made on; the base check has already required opposite directions.
            var source = this.Direction == ePinDirection.Output ? this : other;
            var sink = this.Direction == ePinDirection.Output ? other : this;

            // An input that already has a source refuses a second one.
            if (sink.IsConnected) return false;
            if (sink.SystemType.IsAssignableFrom(source.SystemType)) return true;

            var registry = TypeConverterRegistry.Registry;
            // If the types don't assign directly, the link is still allowed when the converter
            // registry can convert; with no registry it is refused.
            return registry != null && registry.CanConvert(source.SystemType, sink.SystemType);
        }

        public override void Connect(Pin other)
        {
            base.Connect(other);
            // other is cast to DataPin, so it must be one; the base list is updated before the
            // cast.
            Instance.Connect(((DataPin)other).Instance);
        }

        public override void Disconnect(Pin other)
        {
            base.Disconnect(other);
            Instance.Disconnect(((DataPin)other).Instance);
        }
    }
}
