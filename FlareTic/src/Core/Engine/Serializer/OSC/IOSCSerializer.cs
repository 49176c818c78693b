/*
 * Converts values of type T to and from OSC messages, reading from a given start index.
 */
using FlareTic.Core.IO.Serialization;
using FlareTic.Core.OSC;

namespace FlareTic.Core.Engine.Serializer.OSC
{
    public interface IOSCSerializer<T> 
    {
        T FromOSCMessage(OSCMessage message, int startindex);
        void SetOSCMessage(OSCMessage message, T value);
    }
}
