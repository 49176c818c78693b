/*
 * Builds the pins a root patch node asks for. Data pins come from the inherited CreatePin with a
 * source or sink direction, and event pins are made here: each is named, wrapped in an EventPin
 * and added to the factory's Node. RootNodeContainer calls SetNode as soon as it creates the
 * factory, so Node is set before any of these methods can run.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;

namespace FlareTic.Graph.Model
{
    /// <summary>
    /// Pins of root patch nodes: typed data pins, like the automaton's, and event pins.
    /// </summary>
    public class RootPatchPinFactory : DynamicPinFactory, IRootPatchPinFactory
    {
        public GenericDataSourcePin<T> CreateDataSource<T>(string name)
        {
            return this.CreatePin<GenericDataSourcePin<T>>(name, ePinDirection.SOURCE, true);
        }

        public GenericDataSinkPin<T> CreateDataSink<T>(string name)
        {
            return this.CreatePin<GenericDataSinkPin<T>>(name, ePinDirection.SINK, true);
        }

        public IEventSourcePin<T> CreateEventSource<T>(string name)
        {
            return AddEventPin(new EventSourcePin<T>(), name, typeof(T), false);
        }

        public IEventSinkPin<T> CreateEventSink<T>(string name)
        {
            return AddEventPin(new EventSinkPin<T>(), name, typeof(T), false);
        }

        public IEventCollectorPin CreateEventCollector(string name)
        {
            // The collector is the only event pin flagged as a collector, and it is registered
            // with the type object.
            return AddEventPin(new EventCollectorPin(), name, typeof(object), true);
        }

        private T AddEventPin<T>(T instance, string name, System.Type type, bool collector) where T : IEventPinInstance
        {
            // The name goes on the instance and on the EventPin wrapper, so both carry the same
            // name.
            instance.Name = name;
            this.Node.AddPin(new EventPin(name, this.Node, 0, 0, instance, type, collector));
            // Returns the same instance that was wrapped, so the caller keeps a typed reference to
            // the pin the node holds.
            return instance;
        }
    }
}
