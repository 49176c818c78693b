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

        public ConnectCommand(Project p, OSCMessage msg) : base(p)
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
            this.link = new Link(source, sink);
        }
       


        public void Undo()
        {
            patch.RemoveLink(link);
        }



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
