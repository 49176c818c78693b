/*
 * Converts node parameter values to and from text, using a table of serializers keyed by exact
 * type and filled in the constructor. Enums are not in the table; they are handled by name through
 * ToString and Enum.Parse. Both Get methods return closures that act on the parameter's value each
 * time they are called.
 */
using System;
using System.Collections.Generic;
using FlareTic.Runtime.Reflection;
using FlareTic.Runtime.Serialization.String;
using FlareTic.API;

namespace FlareTic.Runtime.Serialization
{
    public class StringParameterConverter
    {
        /// <summary>
        /// Values are StringSerializer&lt;T&gt; stored as object, because a single dictionary holds
        /// many T. The casts below rely on each key matching its serializer's T.
        /// </summary>
        Dictionary<Type, object> serializers = new Dictionary<System.Type, object>();

        public StringParameterConverter()
        {
            serializers.Add(typeof(int), NativeSerializers.IntToString());
            serializers.Add(typeof(float), NativeSerializers.FloatToString());
            serializers.Add(typeof(byte), NativeSerializers.ByteToString());
            serializers.Add(typeof(string), NativeSerializers.StringToString());
            serializers.Add(typeof(short), NativeSerializers.ShortToString());
            serializers.Add(typeof(bool), NativeSerializers.BoolToString());

            serializers.Add(typeof(SharpDX.Vector2), VectorSerializers.Vector2ToString());
            serializers.Add(typeof(SharpDX.Vector3), VectorSerializers.Vector3ToString());
            serializers.Add(typeof(SharpDX.Vector4), VectorSerializers.Vector4ToString());
            serializers.Add(typeof(SharpDX.Color4), VectorSerializers.Color4ToString());
        }

        public bool CanSerialize(Type type){
            return serializers.ContainsKey(type) || type.IsEnum;
        }

        public Func<string> GetSerializer<T>(INodeParameter<T> p)
        {
            if(typeof(T).IsEnum)
                return () => p.Value.ToString();
            
            // An unregistered type throws KeyNotFoundException here, when the closure is built, so
            // check CanSerialize first.
            var serializer = (StringSerializer<T>)serializers[typeof(T)];
            return () => serializer.SerializeFunction(p.Value);
        }

        public System.Action<string> GetDeserializer<T>(INodeParameter<T> p)
        {
            if(typeof(T).IsEnum)
                return s => p.Value = (T)Enum.Parse(typeof(T), s);
            
            var serializer = (StringSerializer<T>)serializers[typeof(T)];
            return s => p.Value = serializer.DeserializeFunction(s);
        }
    }
}
