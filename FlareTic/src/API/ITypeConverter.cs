using System;
using System.Collections.Generic;
using FlareTic.API.Graph;

namespace FlareTic.API
{
    public interface ITypeConverter
    {
        object Convert(object from);
        bool Warning { get; }
        string WarnMessage { get; }
    }

    public interface ITypeConverterFactory
    {
        bool CanConvert(Type from, Type to);
        ITypeConverter CreateConverter(Type from, Type to);
    }

    /// <summary>
    /// A converter whose settings are node parameters, saved with the link.
    /// </summary>
    public interface IConfigurableTypeConverter : ITypeConverter
    {
        IEnumerable<IParameter> Parameters { get; }
    }
}
