/*
 * Creates patch commands through delegates taken from an INodeCommandsAggregate at construction.
 * Each Get method forwards its arguments to the matching aggregate method, so the aggregate
 * decides how each command is constructed.
 */
using FlareTic.API.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Graph;
using System;

namespace FlareTic.Graph.Actions
{
    public class NodeCommandsFactory
    {

        private readonly Func<IInternalPatch, Link, ConnectCommand> connectFunc;
        private readonly Func<IInternalPatch, Link, DisconnectCommand> disconnectFunc;
        private readonly Func<IInternalPatch, AddNodeCommandArgs, AddNodeCommand> addNodeFunc;
        private readonly Func<Node, MoveNodeArgs, MoveNodeCommand> moveNodefunc;

        /// <summary>
        /// Each method group becomes a delegate bound to this aggregate instance, so every later
        /// call goes to that same instance.
        /// </summary>
        public NodeCommandsFactory(INodeCommandsAggregate commands)
        {
            if (commands == null)
                throw new ArgumentNullException("commands");
            addNodeFunc = commands.AddNode;
            connectFunc = commands.Connect;
            disconnectFunc = commands.Disconnect;
            moveNodefunc = commands.MoveNode;
        }

        public AddNodeCommand GetAddNodeCommand(IInternalPatch patch, AddNodeCommandArgs args)
        {
            return addNodeFunc.Invoke(patch, args);
        }

        public ConnectCommand GetConnectCommand(IInternalPatch patch, Link link)
        {
            return connectFunc.Invoke(patch, link);
        }

        public DisconnectCommand GetDisconnectCommand(IInternalPatch patch, Link link)
        {
            return disconnectFunc.Invoke(patch, link);
        }

        /// <summary>
        /// The patch argument is not forwarded; only node and args reach MoveNode.
        /// </summary>
        public MoveNodeCommand GetMoveNodeCommand(IInternalPatch patch, Node node, MoveNodeArgs args)
        {
            return moveNodefunc.Invoke(node, args);
        }

       

    }
}
