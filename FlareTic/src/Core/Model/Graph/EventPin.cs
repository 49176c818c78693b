/*
 * Links event pins. Two pins may link when either one is a collector or both carry the same event
 * type, and a collector's instance is told of each pin linked to it or unlinked from it. The base
 * class keeps the list of linked pins.
 */
using System;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// A pin that passes events; a collector pin takes any number of event pins.
    /// </summary>
    public class EventPin : Pin
    {
        public EventPin(string name, Node node, int x, int y, IEventPinInstance instance, Type type, bool collector)
            : base(name, node, x, y)
        {
            this.Instance = instance;
            this.type = type;
            this.Collector = collector;
        }

        private readonly Type type;

        public IEventPinInstance Instance { get; private set; }

        public bool Collector { get; private set; }

        public override ePinDirection Direction
        {
            get { return Instance.Direction; }
        }

        public override ePinType PinType
        {
            get { return ePinType.Event; }
        }

        public override IPinInstance RawInstance
        {
            get { return Instance; }
        }

        public override Type SystemType
        {
            get { return type; }
        }

        public override bool AllowConnect(Pin other)
        {
            if (!base.AllowConnect(other)) return false;
            // The base check has already required the same pin kind before other is cast to
            // EventPin.
            var o = (EventPin)other;
            // A collector accepts any event type, so a collector pin can take pins carrying
            // different event types.
            return this.Collector || o.Collector || o.SystemType == this.SystemType;
        }

        public override void Connect(Pin other)
        {
            base.Connect(other);
            // Only an instance that is an EventCollectorPin is notified, and only on the pin this
            // call is made on; other instances rely on the base list alone.
            var collector = this.Instance as EventCollectorPin;
            if (collector != null)
            {
                collector.RaiseConnect(((EventPin)other).Instance);
            }
        }

        public override void Disconnect(Pin other)
        {
            base.Disconnect(other);
            var collector = this.Instance as EventCollectorPin;
            if (collector != null)
            {
                collector.RaiseDisconnect(((EventPin)other).Instance);
            }
        }
    }
}
