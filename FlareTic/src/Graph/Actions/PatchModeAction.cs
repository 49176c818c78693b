/*
 * Switches a patch between read-only and editable, by patch id. Apply treats any mode above zero
 * as read-only, so 1 locks the patch and 0 or a negative value unlocks it. A /patchmode message
 * carries the patch id and the mode in that order.
 */
using FlareTic.Core.Model.Graph;
using FlareTic.Core.OSC;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using System;
using System.Linq;

namespace FlareTic.Graph.Actions
{
    public class PatchModeAction : IPatchAction
    {
        private Guid patchid;
        private int mode;

        public void Initialize(IInternalPatch patch, int mode)
        {
            patchid = patch.Id;
            this.mode = mode;
        }

        /// <summary>
        /// The patch found by id must be an AbstractPatch, or the cast throws InvalidCastException.
        /// </summary>
        public void Apply(Project p)
        {
            ((AbstractPatch)p.FindPatch(patchid)).SetReadOnly(mode > 0);
        }

        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/patchmode");
            msg.Append(patchid.ToString());
            msg.Append(mode);
            return msg;
        }

        public void Initialize(OSCMessage msg)
        {
            patchid = new Guid(msg.Values[0].ToString());
            // The mode must arrive as a boxed int; unboxing any other type throws
            // InvalidCastException.
            mode = (int)msg.Values[1];
        }

        public void ReverseAction(Project p)
        {
            //not implemented
        }
    }
}
