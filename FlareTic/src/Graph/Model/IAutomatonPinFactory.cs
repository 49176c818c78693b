/*
 * Pin factory for automaton nodes that creates typed source and sink pins by name and can reorder
 * its pins.
 */
using FlareTic.API;
using FlareTic.Graph.Interface;
using System;

namespace FlareTic.Graph.Model
{
    public interface IAutomatonPinFactory : IPinFactory
    {
        GenericDataSourcePin<T> CreateSource<T>(String name);
        GenericDataSinkPin<T> CreateSink<T>(String name);
        void ReorderPins();
    }
}
