/*
 * Each property is a factory function that builds one command type from a target and its
 * arguments. Add, connect and disconnect work on an internal patch, while move works on the node
 * itself.
 */
using System;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Graph;


namespace FlareTic.Graph.Actions
{
    /// <summary>
    /// Factory for Node commands
    /// </summary>
    public interface INodeCommandsAggregate
    {
        Func<IInternalPatch, AddNodeCommandArgs, AddNodeCommand> AddNode { get; }
        Func<Node, MoveNodeArgs, MoveNodeCommand> MoveNode { get; }
        Func<IInternalPatch, Link, ConnectCommand> Connect { get; }
        Func<IInternalPatch, Link, DisconnectCommand> Disconnect { get; }
    }
}
