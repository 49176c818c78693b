/*
 * Patch action for the /dump address. It carries no data, so Initialize ignores the message, and
 * Apply calls Dump on the project.
 */
using FlareTic.Core.OSC;
using FlareTic.Graph.Model;

namespace FlareTic.Graph.Actions
{
    public class DumpAction : IPatchAction
    {
        
        public void Initialize(OSCMessage message)
        {
            
        }

        public void Apply(Project p)
        {
            p.Dump();
        }

        public OSCMessage GetNetworkMessage()
        {
            return new OSCMessage("/dump");
        }
    }
}
