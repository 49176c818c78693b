using System;
using System.Collections.Generic;

namespace FlareTic.Core.OSC
{
    /// <summary>
    /// An OSC bundle: a time tag and the packets it holds, messages or nested bundles.
    /// </summary>
    public class OSCBundle : OSCPacket
    {
        private readonly List<OSCPacket> values = new List<OSCPacket>();

        public List<OSCPacket> Values
        {
            get { return values; }
        }

        internal static OSCBundle Read(OSCReader reader)
        {
            if (reader.ReadString() != "#bundle")
                throw new FormatException("OSC bundle must start with \"#bundle\"");
            // The time tag is read past: packets are handled as they arrive.
            reader.ReadInt64();

            var bundle = new OSCBundle();
            while (!reader.AtEnd)
            {
                int size = reader.ReadInt32();
                bundle.values.Add(Unpack(reader.ReadElement(size)));
            }
            return bundle;
        }
    }
}
