/*
 * Pin instance interfaces built on the empty IPinInstance: data pins add a name, a direction, a
 * data type and connecting to other data pins, and source pins expose their value untyped. Event
 * pins add a name and a direction, and collector pins raise an event naming the other pin on each
 * connect or disconnect.
 */
using System;
using FlareTic.API.Graph;

namespace FlareTic.API
{
    public interface IPinFactory
    {
        void BeginBulkUpdate();
        void EndBulkUpdate();
    }

    public interface IPinInstance
    {
    }

    public interface IDataPinInstance : IPinInstance
    {
        string Name { get; set; }
        ePinDirection Direction { get; }
        Type DataType { get; }
        void Connect(IDataPinInstance other);
        void Disconnect(IDataPinInstance other);
    }

    public interface IDataSourcePinInstance : IDataPinInstance
    {
        object RawValue { get; }
    }

    public interface IEventPinInstance : IPinInstance
    {
        string Name { get; set; }
        ePinDirection Direction { get; }
    }

    public interface IEventCollectorPin : IEventPinInstance
    {
        event Action<IEventPinInstance> OnConnect;
        event Action<IEventPinInstance> OnDisconnect;
    }

    /// <summary>
    /// T appears in no member; it only tells pins of different payload types apart at compile time.
    /// </summary>
    public interface IEventSourcePin<T> : IEventPinInstance
    {
    }

    public interface IEventSinkPin<T> : IEventPinInstance
    {
    }
}
