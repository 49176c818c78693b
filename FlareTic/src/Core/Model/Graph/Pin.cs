/*
 * Holds what every pin shares: its name, owning node, offset from the node and the list of linked
 * pins, while subclasses supply direction, kind, instance and type. Connect and Disconnect edit
 * that list, and subclasses extend them. Update combines the node position and the offset into a
 * circle of radius 5.
 */
using System;
using System.Collections.Generic;
using FlareTic.API;
using FlareTic.API.Graph;
using SharpDX;
using SharpDX.Direct2D1;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// A connection point on a node. Its offset is relative to the node; Update places it.
    /// </summary>
    public abstract class Pin : IPin
    {
        /// <summary>
        /// Connect appends without checking for duplicates, so linking the same pin twice lists it
        /// twice, and one Disconnect removes only one entry.
        /// </summary>
        private readonly List<Pin> connected = new List<Pin>();
        private readonly Node node;
        private int x;
        private int y;

        protected Pin(string name, Node node, int x, int y)
        {
            this.Name = name;
            this.node = node;
            this.x = x;
            this.y = y;
        }

        public string Name { get; private set; }

        public INode ParentNode
        {
            get { return node; }
        }

        public abstract ePinDirection Direction { get; }

        public abstract ePinType PinType { get; }

        public abstract IPinInstance RawInstance { get; }

        public abstract Type SystemType { get; }

        public bool IsConnected
        {
            get { return connected.Count > 0; }
        }

        public IEnumerable<IPin> ConnectedPins
        {
            // Returns the live list, so a caller sees later links and unlinks.
            get { return connected; }
        }

        /// <summary>
        /// Null until Move or Update runs; it keeps the node position from the last Update, so
        /// Update must run again after the node moves.
        /// </summary>
        public Ellipse Ellipse { get; private set; }

        public virtual void Connect(Pin other)
        {
            connected.Add(other);
        }

        public virtual void Disconnect(Pin other)
        {
            connected.Remove(other);
        }

        /// <summary>
        /// Only pins of the same kind and of opposite directions can be linked.
        /// </summary>
        public virtual bool AllowConnect(Pin other)
        {
            // An output data pin may link to an input data pin, but not to another output or to an
            // event pin.
            return other.PinType == this.PinType && other.Direction != this.Direction;
        }

        public void Move(int x, int y)
        {
            this.x = x;
            this.y = y;
            Update();
        }

        public void Update()
        {
            // A node at (100, 40) with offset (0, 12) gives a centre of (100, 52).
            this.Ellipse = new Ellipse(new Vector2(node.PositionX + x, node.PositionY + y), 5, 5);
        }
    }
}
