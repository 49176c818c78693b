using System;
using System.Collections.Generic;
using System.Text;

namespace FlareTic.Core.OSC
{
    /// <summary>
    /// An OSC message: an address and a list of arguments. Arguments are int (i), float (f),
    /// string (s), byte[] (b), long (h), double (d), bool (T/F) or null (N).
    /// </summary>
    public class OSCMessage : OSCPacket
    {
        private readonly string address;
        private readonly List<object> values = new List<object>();

        public OSCMessage(string address)
        {
            if (address == null)
                throw new ArgumentNullException("address");
            this.address = address;
        }

        public OSCMessage(string address, object value) : this(address)
        {
            Append(value);
        }

        public string Address
        {
            get { return address; }
        }

        public List<object> Values
        {
            get { return values; }
        }

        /// <summary>
        /// The type tag string built from the values, with its leading comma, e.g. ",iif".
        /// </summary>
        public string TypeTag
        {
            get
            {
                var tag = new StringBuilder(",", values.Count + 1);
                foreach (var value in values)
                    tag.Append(TagOf(value));
                return tag.ToString();
            }
        }

        /// <summary>
        /// Adds an argument. An array other than byte[] (a blob) adds each of its elements, so a
        /// float[] becomes one float argument per element.
        /// </summary>
        public void Append(object value)
        {
            var array = value as Array;
            if (array != null && !(value is byte[]))
            {
                foreach (var item in array)
                    Append(item);
                return;
            }
            TagOf(value);
            values.Add(value);
        }

        private static char TagOf(object value)
        {
            if (value == null) return 'N';
            if (value is int) return 'i';
            if (value is float) return 'f';
            if (value is string) return 's';
            if (value is byte[]) return 'b';
            if (value is long) return 'h';
            if (value is double) return 'd';
            if (value is bool) return (bool)value ? 'T' : 'F';
            throw new ArgumentException("OSC has no type for " + value.GetType().FullName);
        }

        internal static OSCMessage Read(OSCReader reader)
        {
            string address = reader.ReadString();
            if (!address.StartsWith("/"))
                throw new FormatException("OSC address must start with '/': " + address);
            var message = new OSCMessage(address);

            // OSC 1.0 asks receivers to accept messages from older senders that omit the type tag.
            if (reader.AtEnd)
                return message;

            string tags = reader.ReadString();
            if (!tags.StartsWith(","))
                throw new FormatException("OSC type tag must start with ',': " + tags);

            for (int i = 1; i < tags.Length; i++)
            {
                switch (tags[i])
                {
                    case 'i': message.values.Add(reader.ReadInt32()); break;
                    case 'f': message.values.Add(reader.ReadFloat()); break;
                    case 's': message.values.Add(reader.ReadString()); break;
                    case 'b': message.values.Add(reader.ReadBlob()); break;
                    case 'h': message.values.Add(reader.ReadInt64()); break;
                    case 'd': message.values.Add(reader.ReadDouble()); break;
                    case 'T': message.values.Add(true); break;
                    case 'F': message.values.Add(false); break;
                    case 'N': message.values.Add(null); break;
                    default: throw new FormatException("Unsupported OSC type tag '" + tags[i] + "'");
                }
            }
            return message;
        }
    }
}
