/*
 * Node container for automaton nodes, bound to the automaton pin factory. It creates typed source
 * pins and typed sink pins by name, and a sink can be given a default value.
 */
using System;
using FlareTic.Core.Model.Graph;
using FlareTic.API;
using FlareTic.Graph.Model;

namespace FlareTic.Graph.Interface
{
    public interface IAutomatonNodeContainer : INodeContainer<IAutomatonPinFactory>
    {
        GenericDataSourcePin<T> CreateSource<T>(String name);
        GenericDataSinkPin<T> CreateSink<T>(String name, T defaultvalue);
        GenericDataSinkPin<T> CreateSink<T>(String name);
    }
}
