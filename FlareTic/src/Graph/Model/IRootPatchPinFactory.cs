/*
 * Pin factory for the root patch that creates pins by name: typed data source and sink pins, typed
 * event source and sink pins, and untyped event collector pins.
 */
using FlareTic.API;
using FlareTic.Graph.Interface;

namespace FlareTic.Graph.Model
{
    public interface IRootPatchPinFactory : IPinFactory
    {
        // only root pin

        GenericDataSourcePin<T> CreateDataSource<T>(string name);
        GenericDataSinkPin<T> CreateDataSink<T>(string name);
        IEventSourcePin<T> CreateEventSource<T>(string name);
        IEventSinkPin<T> CreateEventSink<T>(string name);
        IEventCollectorPin CreateEventCollector(string name);
    }
}
