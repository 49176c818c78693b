/*
 * Removes a link between two pins as an undoable command that can also be sent over the network.
 * It is built either from a patch and a Link, or from a /disconnect OSC message with patch id,
 * source node id and pin, and sink node id and pin. Unlike connecting, the message path looks up
 * the link that already exists between the two pins rather than creating one. Execute removes that
 * Link object and Undo adds the same object back.
 */
using FlareTic.Graph.Model;
using System;
using System.Linq;
using FlareTic.Core.OSC;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Actions
{
    public class DisconnectCommand : AbstractPatchCommand, ISerializableCommand, IUndoCommand
    {
        private readonly IInternalPatch patch;
        private Link link;


        public DisconnectCommand(Project p, IInternalPatch patch, Link link) : base(p)
        {
            if (patch == null)
                throw new ArgumentNullException("patch");
            if (link == null)
                throw new ArgumentNullException("link");

            this.patch = patch;
            this.link = link;
        }

        /// <summary>
        /// Values[0] is the patch id, Values[1] and Values[2] the source node id and pin name, and
        /// Values[3] and Values[4] the sink node id and pin name.
        /// </summary>
        public DisconnectCommand(Project p, OSCMessage msg) : base(p)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            Guid patchId = new Guid(msg.Values[0].ToString());
            Guid sourceNodeId = new Guid(msg.Values[1].ToString());
            string sourcePinName = msg.Values[2].ToString();

            Guid sinkNodeId = new Guid(msg.Values[3].ToString());
            string sinkPinName = msg.Values[4].ToString();
            var patch = p.FindPatch(patchId);
            var source = patch.FindNode(sourceNodeId).FindPin(sourcePinName);
            var sink = patch.FindNode(sinkNodeId).FindPin(sinkPinName);
            this.patch = patch;
            // FindLink is used so that Execute removes the patch's existing link object rather
            // than an equal new one.
            this.link = patch.FindLink(source, sink);
        }
       


        /// <summary>
        /// The cast requires the patch to be an AbstractPatch, because AddLink is reached through
        /// that type; any other IInternalPatch throws InvalidCastException.
        /// </summary>
        public void Undo()
        {
            ((AbstractPatch)patch).AddLink(link);
        }

        public override void Execute()
        {
            patch.RemoveLink(link);
        }

        public override bool CanExecute
        {
            get
            {
                return true;
            }
        }

       /// <summary>
       /// Field order matches the message constructor, so the receiver resolves the same pins.
       /// </summary>
       public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/disconnect");

            msg.Append(patch.Id.ToString());
            msg.Append(link.Source.ParentNode.Id.ToString());
            msg.Append(link.Source.Name);
            msg.Append(link.Sink.ParentNode.Id.ToString());
            msg.Append(link.Sink.Name);

            return msg;
        }
    }
}
