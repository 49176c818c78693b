/*
 * Holds a pair of functions: one turns a TType value into an OSC message, the other reads a TType
 * back from a message plus an integer argument. Both functions are checked for null once in the
 * constructor and then exposed unchanged through read-only properties.
 */
using System;
using FlareTic.Core.OSC;

namespace FlareTic.Runtime.Serialization
{
    public class OSCSerializer<TType>
    {
        readonly Func<TType, OSCMessage> serializeFunc;

        /// <summary>
        /// Whoever calls the deserializer must supply the int argument; this class does not supply
        /// it.
        /// </summary>
        readonly Func<OSCMessage, int, TType> deserializeFunc;

        public Type SerializeType
        {
            get
            {
                // Always gives the static TType, never the runtime type of a stored value.
                return typeof(TType);
            }
        }


        public OSCSerializer(Func<TType, OSCMessage> serializeFunc, Func<OSCMessage, int, TType> deserializeFunc)
        {
            if (serializeFunc == null)
                throw new ArgumentNullException("serializeFunc");

            if (deserializeFunc == null)
                throw new ArgumentNullException("deserializeFunc");

            this.serializeFunc = serializeFunc;
            this.deserializeFunc = deserializeFunc;
        }


        public Func<TType, OSCMessage> SerializeFunction
        {
            get
            {
                return serializeFunc;
            }
        }

        public Func<OSCMessage, int, TType> DeserializeFunction
        {
            get
            {
                return deserializeFunc;
            }
        }
    }
}
