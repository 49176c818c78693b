/*
 * Binds typed delegates to the public getter or setter of a property on one instance. Connect
 * joins such a pair into a parameterless action that copies the current source value to the
 * destination property, optionally through a converter.
 */
using System;
using System.Reflection;

namespace FlareTic.Runtime.Reflection
{
    public static class PropertyGetter
    {
        public static Func<T> BuildGetter<T>(this PropertyInfo property, object instance)
        {
            // GetGetMethod returns only a public getter and gives null otherwise, which makes
            // CreateDelegate throw; T must also be compatible with the property's type.
            return (Func<T>)Delegate.CreateDelegate(typeof(Func<T>), instance, property.GetGetMethod());
        }

        public static Action<T> BuildSetter<T>(this PropertyInfo property, object instance)
        {
            return (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), instance, property.GetSetMethod());
        }

        public static Action Connect<T>(object source, PropertyInfo sourceProperty, object dest, PropertyInfo destProperty)
        {
            var getFunc = BuildGetter<T>(sourceProperty, source);
            var setAction = BuildSetter<T>(destProperty, dest);
            // Both delegates are bound once, but the source is read anew on every call of the
            // action.
            return () => setAction(getFunc());
        }

        public static Action Connect<TSource, TDest>(object source, PropertyInfo sourceProperty, object dest, PropertyInfo destProperty, Func<TSource, TDest> converter)
        {
            var getFunc = BuildGetter<TSource>(sourceProperty, source);
            var setAction = BuildSetter<TDest>(destProperty, dest);
            return () => setAction(converter(getFunc()));
        }
    }
}
