using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using FlareTic.API.Graph;
using SharpDX;

namespace FlareTic.API
{
    public interface INodeContainer
    {
        INode Node { get; }
        INodeInstance Instance { get; }
        IFlareContext Context { get; }
        INodeParameter<string> Title { get; }
        IEnumerable<INodeParameter> Parameters { get; }
        event EventHandler Renamed;
        void SetTitle(string title);
        void SetBackGroundColor(Color4 color);
        INodeParameter GetParameter(string name);
        void SetParameter(string name, string value);
        INodeParameter<TType> CreateParameter<TType>(string name, TType defaultvalue);
        IEnumParameter CreateEnumParameter(string name);
        void RemoveParameter(string name);
        void BeginBulkUpdate();
        void EndBulkUpdate();
        void RegisterProperties<TType>(TType instance, Predicate<PropertyInfo> predicate = null, Func<PropertyInfo, string> namereplacer = null);
        void RegisterProperty<TProperty>(object instance, Expression<Func<TProperty>> propertySelector, string name);
    }

    public interface INodeContainer<T> : INodeContainer
    {
        T PinFactory { get; }
    }
}
