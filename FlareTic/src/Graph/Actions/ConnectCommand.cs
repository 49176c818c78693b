/*
 * Adds a link between two pins of a patch as an undoable command that can also be sent over the
 * network. It is built either from a patch and a Link, or from a /connect OSC message. The
 * message's five values name the patch, the source node and pin, and the sink node and pin; these
 * are resolved through the project to build a new Link. Execute adds the link and Undo removes
 * that same Link object.
 */
using FlareTic.Graph.Model;
using System;
using FlareTic.Core.OSC;
using System.Linq;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Actions
{
    public class ConnectCommand : AbstractPatchCommand, ISerializableCommand, IUndoCommand
    {
        private readonly IInternalPatch patch;
        /// <summary>
        /// The single Link instance shared by Execute, Undo and GetNetworkMessage.
        /// </summary>
        private Link link;


        public ConnectCommand(Project p, IInternalPatch patch, Link link) : base(p)
        {
            if (patch == null)
                throw new ArgumentNullException("patch");
            if (link == null)
                throw new ArgumentNullException("link");

            this.patch = patch;
            this.link = link;
        }

        /// <summary>
        /// Values[0] is the patch id, Values[1] and Values[2] are the source node id and pin name,
        /// and Values[3] and Values[4] are the sink node id and pin name. The Guid strings must
        /// parse, or the Guid constructor throws FormatException.
        /// </summary>
        public ConnectCommand(Project p, OSCMessage msg) : base(p)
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
            this.link = new Link(source, sink);
        }
       


        public void Undo()
        {
            patch.RemoveLink(link);
        }



        /// <summary>
        /// The cast requires the patch to be an AbstractPatch; any other IInternalPatch
        /// implementation throws InvalidCastException.
        /// </summary>
        public override void Execute()
        {
            ((AbstractPatch)patch).AddLink(link);
        }

        public override bool CanExecute
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Writes the five values in the same order the message constructor reads them, so a
        /// receiver can rebuild the same link.
        /// </summary>
        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/connect");

            msg.Append(patch.Id.ToString());
            msg.Append(link.Source.ParentNode.Id.ToString());
            msg.Append(link.Source.Name);
            msg.Append(link.Sink.ParentNode.Id.ToString());
            msg.Append(link.Sink.Name);

            return msg;
        }
    }
}
