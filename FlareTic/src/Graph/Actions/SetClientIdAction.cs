/*
 * Carries an integer client id, set directly or from a /clientid message, and applies it to the
 * project context through SetClientID.
 */
using FlareTic.API;
using FlareTic.Core.OSC;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using System.Linq;

namespace FlareTic.Graph.Actions
{
    public class SetClientIdAction : IPatchAction
    {
        private int clientid;

        public void Initialize(int id)
        {
            this.clientid = id;
        }

        public void Initialize(OSCMessage message)
        {
            // The first value must be a boxed int; unboxing any other type throws
            // InvalidCastException.
            clientid = (int)message.Values[0];
        }

        

        public void Apply(Project p)
        {
            p.Context.SetClientID(clientid);
        }

        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/clientid");
            msg.Append(clientid);
            return msg;
        }

        public void ReverseAction(Project p)
        {
            //not implemented
        }
    }
}
