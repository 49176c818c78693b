/*
 * Moves a node as an undoable command that can also be sent over the network, keeping the target
 * and original coordinates in MoveNodeArgs. Built from a /movenode message, it reads the patch id,
 * node id and integer destination, finds the node and records its current position as the origin.
 * Execute sets the destination and Undo restores the origin.
 */
using FlareTic.Graph.Model;
using FlareTic.Core.OSC;
using FlareTic.API;
using System;
using System.Linq;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Actions
{
    public class MoveNodeCommand : AbstractPatchCommand, ISerializableCommand, IUndoCommand
    {
        private readonly Node node;
        private MoveNodeArgs args;

        public MoveNodeCommand(Project p, Node node, MoveNodeArgs args) : base(p)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            this.node = node;
            this.args = args;

        }

        public MoveNodeCommand(Project p, OSCMessage msg) : base(p)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            Guid patchId = new Guid(msg.Values[0].ToString());
            Guid nodeId = new Guid(msg.Values[1].ToString());

            // The values must be boxed ints; unboxing any other boxed type throws
            // InvalidCastException.
            int destx = (int)(msg.Values[2]);
            int desty = (int)(msg.Values[3]);

            this.node = p.FindPatch(patchId).FindNode(nodeId);
            // The origin is captured at construction, not at Execute, and the position is
            // truncated. For example, PositionX 12.7 gives OrigX 12, so Undo returns the node to
            // 12.
            args = new MoveNodeArgs()
            {
                X = destx,
                Y = desty,
                OrigX = (int)node.PositionX,
                OrigY = (int)node.PositionY
            };
        }


        public void Undo()
        {
            node.SetPosition(args.OrigX, args.OrigY);
        }


        public override void Execute()
        {
            node.SetPosition(args.X, args.Y);
        }

        public override bool CanExecute
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Only the destination is sent; a receiver takes the origin from its own copy of the node.
        /// </summary>
        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/movenode");
            msg.Append(node.ParentPatch.Id.ToString());
            msg.Append(node.Id.ToString());
            msg.Append(args.X);
            msg.Append(args.Y);
            return msg;
        }
    }

}
