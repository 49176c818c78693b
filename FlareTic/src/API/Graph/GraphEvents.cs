/*
 * Event arguments and matching handler delegates for graph changes. Each args class carries the
 * one node, link or pin the event concerns. That value is set once in the constructor and is
 * read-only to other code, because the setter is private.
 */
using System;

namespace FlareTic.API.Graph
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(INode node)
        {
            this.Node = node;
        }

        public INode Node { get; private set; }
    }

    public delegate void LinkEvenHandler(object sender, LinkEventArgs e);

    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(ILink link)
        {
            this.Link = link;
        }

        public ILink Link { get; private set; }
    }

    public delegate void PinEventHandler(object sender, PinEventArgs e);

    public class PinEventArgs : EventArgs
    {
        public PinEventArgs(IPin pin)
        {
            this.Pin = pin;
        }

        public IPin Pin { get; private set; }
    }
}
