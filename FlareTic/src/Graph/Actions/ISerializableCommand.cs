/*
 * Command that can also produce an OSC message describing itself for the network.
 */
using FlareTic.Core.OSC;

namespace FlareTic.Graph.Actions
{
    public interface ISerializableCommand : ICommand
    {
        OSCMessage GetNetworkMessage();
    }
}
