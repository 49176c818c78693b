/*
 * Patch action built from an OSC message, applied to a project, and convertible back to OSC.
 */
using FlareTic.Graph.Model;
using FlareTic.Core.OSC;

namespace FlareTic.Graph.Actions
{
    public interface IPatchAction
    {
        void Initialize(OSCMessage message);
        void Apply(Project p);
        OSCMessage GetNetworkMessage();
    }
}
