/*
 * Defines the base for commands that act on a Project, together with the command that adds a node
 * to a patch. An AddNodeCommand is built either locally, from a patch and an argument object, or
 * from an incoming /addnode OSC message. Execute looks up node metadata by system name, asks the
 * patch to create the node and then finds the node by the given uid, keeping it in Node.
 * GetNetworkMessage reads Node, so Execute must have run before it.
 */
using FlareTic.API.Graph;
using FlareTic.Graph.Model;
using FlareTic.Core.OSC;
using System;
using System.Linq;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Actions
{
    /// <summary>
    /// uid is the id that Execute later uses to find the created node.
    /// </summary>
    public class AddNodeCommandArgs
    {
        public Guid uid;
        public string SystemName;
        public float PositionX;
        public float PositionY;
    }

    /// <summary>
    /// The constructor rejects a null project, so subclasses can use project without checking it.
    /// </summary>
    public abstract class AbstractPatchCommand : ICommand
    {
        protected readonly Project project;


        public AbstractPatchCommand(Project project)
        {
            if (project == null)
                throw new ArgumentNullException("project");
            this.project = project;
        }

        public abstract void Execute();

        public abstract bool CanExecute { get; }

    }
    public class AddNodeCommand : AbstractPatchCommand, ISerializableCommand
    {

        private readonly IInternalPatch patch;
        private readonly AddNodeCommandArgs args;

        private Node node;
        public Node Node
        {
            get { return node; }
            private set { this.node = value; }
        }

        public AddNodeCommand(Project p, IInternalPatch patch, AddNodeCommandArgs args) : base(p)
        {
            if (patch == null)
                throw new ArgumentNullException("patch");
            if (args == null)
                throw new ArgumentNullException("args");

            this.patch = patch;
            this.args = args;
        }

        /// <summary>
        /// Message layout: Values[0] is the patch id, Values[1] the node uid and Values[2] the
        /// system name. Position is set to 0,0 because the message carries none. Each id string
        /// must parse as a Guid, or the Guid constructor throws FormatException.
        /// </summary>
        public AddNodeCommand(Project p, OSCMessage msg) : base(p)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            patch = project.FindPatch(new Guid(msg.Values[0].ToString()));
            args = new AddNodeCommandArgs()
            {
                PositionX = 0,
                PositionY = 0,
                SystemName = msg.Values[2].ToString(),
                uid = new Guid(msg.Values[1].ToString())
            };
        }

        public void Undo()
        {
            // Removes the node that Execute stored, so Undo depends on Execute having run.
            patch.RemoveNode(Node);
        }

        public override void Execute()
        {
            var metadata = project.NodeLister.FindBySystemName(args.SystemName);
            patch.CreateNode(metadata, args);
            // The node is fetched back by args.uid rather than taken from CreateNode, so
            // CreateNode must give the new node that id.
            Node = patch.FindNode(args.uid);
        }


        public override bool CanExecute
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Values are written in the order the message constructor reads them. Position is not
        /// sent, so a receiver places the node at 0,0.
        /// </summary>
        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/addnode");
            msg.Append(patch.Id.ToString());
            msg.Append(Node.Id.ToString());
            msg.Append(Node.Metadata.SystemName);
            return msg;
        }
    }
}
