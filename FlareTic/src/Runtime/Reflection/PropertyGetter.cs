using System;
using System.Reflection;

namespace FlareTic.Runtime.Reflection
{
    public static class PropertyGetter
    {
        /// <summary>
        /// Binds the getter to one instance; T must match the property type exactly or
        /// CreateDelegate throws.
        /// </summary>
        public static Func<T> BuildGetter<T>(this PropertyInfo property, object instance)
        {
            return (Func<T>)Delegate.CreateDelegate(typeof(Func<T>), instance, property.GetGetMethod());
        }

        /// <summary>
        /// Throws when the property has no public setter, because GetSetMethod then returns null.
        /// </summary>
        public static Action<T> BuildSetter<T>(this PropertyInfo property, object instance)
        {
            return (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), instance, property.GetSetMethod());
        }

        /// <summary>
        /// Builds a parameterless action that copies one property to another; both delegates are
        /// made once, up front.
        /// </summary>
        public static Action Connect<T>(object source, PropertyInfo getter, object dest, PropertyInfo setter)
        {
            var getFunc = BuildGetter<T>(getter, source);
            var setAction = BuildSetter<T>(setter, dest);
            return () => setAction(getFunc());
        }

        /// <summary>
        /// Same as Connect, with a converter between differing source and destination types.
        /// </summary>
        public static Action Connect<TSource, TDest>(object source, PropertyInfo getter, object dest, PropertyInfo setter, Func<TSource, TDest> converter)
        {
            var getFunc = BuildGetter<TSource>(getter, source);
            var setAction = BuildSetter<TDest>(setter, dest);
            return () => setAction(converter(getFunc()));
        }
    }
}
