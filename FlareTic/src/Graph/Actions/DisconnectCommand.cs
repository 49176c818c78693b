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

        public DisconnectCommand(Project p, OSCMessage msg) : base(p)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            Guid guid1 = new Guid(msg.Values[0].ToString());
            Guid guid2 = new Guid(msg.Values[1].ToString());
            string name = msg.Values[2].ToString();

            Guid guid3 = new Guid(msg.Values[3].ToString());
            string name2 = msg.Values[4].ToString();
            var P1 = p.FindPatch(guid1);
            var source = P1.FindNode(guid2).FindPin(name);
            var sink = P1.FindNode(guid3).FindPin(name2);
            this.patch = P1;
            this.link = P1.FindLink(source, sink);
        }
       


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
