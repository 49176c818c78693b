/*
 * Read-only graph model, linked in both directions: a patch lists its nodes and links, each node
 * names its parent patch and lists its pins, each pin names its node, and a link joins a source
 * pin to a sink pin.
 */
using System;
using System.Collections.Generic;
using FlareTic.API;
using FlareTic.Graph.Interface;

namespace FlareTic.API.Graph
{
    public interface IParameter
    {
        string Name { get; }
    }

    public interface INode
    {
        Guid Id { get; }
        IPatch ParentPatch { get; }
        IEnumerable<IPin> Pins { get; }
        INodeInstance NodeInstance { get; }
        bool IsPatch { get; }
        IPatchNodeInstance AsPatch { get; }
        bool IsPersistable { get; }
        IPersistableNodeInstance AsPersistable { get; }
    }

    public interface IPin
    {
        string Name { get; }
        INode ParentNode { get; }
    }

    public interface ILink
    {
        IPin Source { get; }
        IPin Sink { get; }
    }

    public interface IPatch
    {
        Guid Id { get; }
        IEnumerable<INode> Nodes { get; }
        IEnumerable<ILink> Links { get; }
    }

    /// <summary>
    /// SINK and SOURCE share the values of Input and Output, so either spelling compares equal.
    /// </summary>
    public enum ePinDirection { Input, Output, SINK = Input, SOURCE = Output }

    public enum ePinType { Plain, Data, Event }

    public enum eLinkStyle { Curved }
}
