/*
 * Exposes the type converter an object uses.
 */
using System;
using FlareTic.API;

namespace FlareTic.Graph.Interface
{
    public interface ITypeConvertible
    {
        ITypeConverter Converter { get; }
    }
}
