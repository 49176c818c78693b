using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// A helper class used to create multiple links from one pin only
    /// </summary>
    public class MultiLinker
    {
        /// <summary>
        /// Nodes and pins are filled in step, so index i of pins belongs to index i of nodes.
        /// </summary>
        List<Node> nodes = new List<Node>();
        List<Pin> pins = new List<Pin>();

        public MultiLinker(Pin startPin)
        {
            this.startPin = startPin;
        }

        public IEnumerable<Node> Nodes { get { return nodes; } }
        public IEnumerable<Pin> Pins { get { return pins; } }
        /// <summary>
        /// The initial link point
        /// </summary>
        public Pin startPin;
        /// <summary>
        /// The node we hover on to create a link
        /// </summary>
        public void NodeHover(Node n)
        {
            //Do nothing if node alreay exists Or if the node is the start point of the link
            if (nodes.Contains(n) || startPin.ParentNode == n) return;

            foreach (Pin p in n.Pins)
            {
                // A node with no compatible pin is left out entirely.
                if (Link.CanCreate(p, startPin)) // Check if the node has valid pins
                {
                    pins.Add(p);
                    nodes.Add(n);
                    break;
                }
            }
        }
        /// <summary>
        /// End the multilink
        /// </summary>
        public void End()
        {
        }
    }
}
