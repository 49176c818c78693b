using System;
using FlareTic.API.Graph;

namespace FlareTic.API
{
    /// <summary>
    /// A node setting as the engine sees it: typed, persisted as a string and parsed back.
    /// </summary>
    public interface INodeParameter : IParameter
    {
        Type ParameterType { get; }
        string Persist { get; }
        void SetValueAsString(string value);
        object RawValue { get; }
        bool NonExposable { get; }
        event EventHandler ValueChanged;
    }

    public interface INodeParameter<T> : INodeParameter
    {
        T Value { get; set; }
    }
}
