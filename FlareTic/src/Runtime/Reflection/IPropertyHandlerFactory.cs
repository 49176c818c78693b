/*
 * Declares the property type a handler factory serves; the generic form also creates a handler for
 * one object's property.
 */
using System;
using System.Reflection;

namespace FlareTic.Runtime.Reflection
{

    public interface IPropertyHandlerFactory
    {
        Type PropertyType { get; }
    }

    public interface IPropertyHandlerFactory<T>
    {
        Type PropertyType { get; }

        T Create(object instance, PropertyInfo property);
    }
}
