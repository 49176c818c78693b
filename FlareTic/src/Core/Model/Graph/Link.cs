/*
 * Represents a connection between an output pin and an input pin. The constructor sorts the two
 * pins by direction and sets the default style. CanCreate checks whether a connection is allowed
 * before one is built. Apply registers each pin with the other and picks up a type converter from
 * the sink's instance. Delete reverses that registration. LinkStyle raises LinkStyleChanged only
 * when the value actually differs.
 */
using System;
using FlareTic.Core;
using FlareTic.API.Graph;
using FlareTic.API;

using SharpDX;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.Model.Graph
{
    public class Link : ILink
    {
        private Pin source;
        private Pin sink;

        private eLinkStyle linkStyle;
       
        public bool EditMode { get; set; }

        public FlareTic.API.ITypeConverter Converter { get; private set; }

        public bool PreferDashed { get; set; }

        public bool Custom { get; set; }

        public Color4 CustomColor { get; set; }

        public bool IsReadOnly { get; set; }

        public event EventHandler LinkStyleChanged;

        public eLinkStyle LinkStyle
        {
            get { return linkStyle; }
            set
            {
                if (linkStyle != value)
                {
                    linkStyle = value;
                    if (LinkStyleChanged != null) LinkStyleChanged(this, new EventArgs());
                }
            }
        }

        public IPin Source
        {
            get { return source; }
        }

        public IPin Sink
        {
            get { return sink; }
        }

        public Link(Pin pin1, Pin pin2)
        {
            // The pin whose Direction is Output becomes the source, otherwise pin2 does. Likewise
            // the Input pin becomes the sink, otherwise pin2 does.
            source = pin1.Direction == ePinDirection.Output?pin1:pin2;
            sink = pin1.Direction == ePinDirection.Input ? pin1 : pin2;

            // Set on the field rather than the property, so LinkStyleChanged does not fire during
            // construction.
            linkStyle = eLinkStyle.Curved;
        }

        public void Apply()
        {
            // Both pins are told about each other, and Delete undoes both sides in the same way.
            source.Connect(sink);
            sink.Connect(source);

            // When the sink's instance is not ITypeConvertible, Converter keeps whatever value it
            // already had, which is null on a fresh link.
            if (sink.RawInstance is ITypeConvertible)
            {
                Converter = ((ITypeConvertible)sink.RawInstance).Converter;
            }
        }

		public static bool CanCreate(Pin pin1, Pin pin2)
		{
            // Two pins on the same node, compared by Id, are refused before either pin is asked.
            if (pin1.ParentNode.Id == pin2.ParentNode.Id) return false;
            // Each pin must accept the other, so a single refusal blocks the link.
            return pin1.AllowConnect(pin2) && pin2.AllowConnect(pin1);
        }

	    public Pin OtherPin(Pin p)
	    {
		    if (sink == p)
		    {
			    return source;
		    }
			else if (source == p)
		    {
			    return sink;
		    }

		    // Returned when p is neither end of this link.
		    return null;
	    }

        public bool HasPin(Pin pin)
        {
            return pin == source || pin == sink;
        }

        public bool IsCollector()
        {
            return IsCollector(source) || IsCollector(sink);
        }

        public bool IsCollector(Pin p)
        {
            // Any pin type other than Plain must be an EventPin, or the cast throws.
            if (p.PinType == ePinType.Plain) return false;
            return ((EventPin)p).Collector;
        }

        public void Delete()
        {
            source.Disconnect(sink);
            sink.Disconnect(source);
        }
    }
}
