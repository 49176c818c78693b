/*
 * The host side a node instance talks to: it exposes the graph node, the running context, the
 * title and the parameters, and creates typed parameters with a default. It also registers an
 * object's properties, optionally filtered and renamed by the two delegates; the generic form adds
 * a pin factory of the caller's chosen type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FlareTic.API.Graph;
using SharpDX;

namespace FlareTic.API
{
    public interface INodeContainer
    {
        INode Node { get; }
        IFlareContext Context { get; }
        INodeParameter<string> Title { get; }
        IEnumerable<INodeParameter> Parameters { get; }
        event EventHandler Renamed;
        void SetTitle(string title);
        void SetBackGroundColor(Color4 color);
        INodeParameter GetParameter(string name);
        void SetParameter(string name, string value);
        INodeParameter<TType> CreateParameter<TType>(string name, TType defaultvalue);
        void RegisterProperties<TType>(TType instance, Predicate<PropertyInfo> predicate = null, Func<PropertyInfo, string> namereplacer = null);
    }

    public interface INodeContainer<T> : INodeContainer
    {
        T PinFactory { get; }
    }
}
