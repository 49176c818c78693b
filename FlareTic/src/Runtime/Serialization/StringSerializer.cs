/*
 * Holds a matched pair of functions converting TType to and from string. Both are required at
 * construction and cannot be replaced afterwards.
 */
using System;

namespace FlareTic.Runtime.Serialization
{
    public class StringSerializer<TType>
    {
        readonly Func<TType, string> serializeFunc;

        readonly Func<string, TType> deserializeFunc;

        public Type SerializeType
        {
            get
            {
                // Always gives the static TType, never the runtime type of a stored value.
                return typeof(TType);
            }
        }


        public StringSerializer(Func<TType, string> serializeFunc, Func<string, TType> deserializeFunc)
        {
            if (serializeFunc == null)
                throw new ArgumentNullException("serializeFunc");

            if (deserializeFunc == null)
                throw new ArgumentNullException("deserializeFunc");

            this.serializeFunc = serializeFunc;
            // Both fields are readonly, so the pair stays fixed for the life of the instance.
            this.deserializeFunc = deserializeFunc;
        }


        public Func<TType, string> SerializeFunction
        {
            get
            {
                return serializeFunc;
            }
        }

        public Func<string, TType> DeserializeFunction
        {
            get
            {
                return deserializeFunc;
            }
        }
    }
}
