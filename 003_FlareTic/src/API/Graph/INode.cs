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
        string Name { get; }
        string Title { get; }
        float PositionX { get; }
        float PositionY { get; }
        IPatch ParentPatch { get; }
        INodeMetadata Metadata { get; }
        INodeContainer NodeContainer { get; }
        IEnumerable<IPin> Pins { get; }
        IEnumerable<IParameter> Parameters { get; }
        INodeInstance NodeInstance { get; }
        bool IsPatch { get; }
        IPatchNodeInstance AsPatch { get; }
        bool IsScript { get; }
        IScriptNodeInstance AsScript { get; }
        bool IsPersistable { get; }
        IPersistableNodeInstance AsPersistable { get; }
        event EventHandler Renamed;
        event EventHandler Moved;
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

    public enum ePinDirection { Input, Output, SINK = Input, SOURCE = Output }

    public enum ePinType { Plain, Data, Event }

    public enum eLinkStyle { Curved, Straight }
}
