/*
 * Extends IPatch with the graph operations used internally: clearing the patch, finding nodes by
 * string id or Guid, creating and removing nodes, and adding, finding and removing links between
 * pins. It also holds listeners, is initialized against a flare context, and stores state node
 * info so that it can be retrieved later by the parent node's Guid.
 */
using System;
using System.Collections.Generic;
using FlareTic.Core.Model.Graph;
using FlareTic.API.Graph;
using FlareTic.API;
using FlareTic.Core.Engine.Nodes;
using FlareTic.Core.OSC;
using FlareTic.Graph.Actions;

namespace FlareTic.Graph.Interface
{
    /// <summary>
    /// Interface for Patch which is only accessed internaly.
    /// </summary>
    public interface IInternalPatch : IPatch
    {
        INodeContainer ParentContainer { get; }

        void SetUid(Guid uid);
        void RegisterListener(IInternalPatchListener listener);
        void UnregisterListener(IInternalPatchListener listener);

        Boolean AllowCustomBackGround { get; }
        Boolean ShowPinNames { get; }

        // routines dealing with graph
        void ClearPatch();
        Node FindNode(string id);
        Node FindNode(Guid uid);
        void CreateNode(INodeMetadata metadata, AddNodeCommandArgs args);
        void RemoveNode(Node node);
        Link AddLink(Pin p1, Pin p2);
        void RemoveLink(Link link);
        Link FindLink(Pin p1, Pin p2);
        /// <summary>
        /// FindAllLinks takes a single pin, whereas FindLinks takes a whole node.
        /// </summary>
        IEnumerable<ILink> FindAllLinks(Pin pin);
        IEnumerable<ILink> FindLinks(Node node);

        void Initialize(IFlareContext context);


        void RegisterStateNode(StateNodeInfo info);
        StateNodeInfo GetInfo(Guid parentnodeid);
    }
}
