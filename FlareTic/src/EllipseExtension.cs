/*
 * Extension helpers for hit testing, node and pin lookup, and node layout. FindPin and FindNode
 * search in order and return the first match or null. GetNodeRect builds a node's bounds from its
 * position, and GWidth and GHeight are measured from that rectangle.
 */
using SharpDX;
using System;
using System.Collections.Generic;
using System.Linq;
using SharpDX.Direct2D1;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Interfaces;

namespace FlareTic
{
    public static class EllipseExtension
    {
        public static bool Hit(this Ellipse ellipse, int x, int y)
        {
            // Tests the ellipse's bounding box, corners included: e.g. centre (0,0), radii 10 and
            // 5, point (9,4) lies outside the ellipse but returns true.
            if (x >= ellipse.Point.X - ellipse.RadiusX && x <= ellipse.Point.X + ellipse.RadiusX && y >= ellipse.Point.Y - ellipse.RadiusY && y <= ellipse.Point.Y + ellipse.RadiusY)
                return true;

            return false;
        }

        public static Pin FindPin(this Node node, string name)
        {
            foreach (var pin in node.Pins)
            {
                if (pin.Name == name)
                    return (Pin)pin;
            }

            return null;
        }

        public static Node FindNode(this List<Node> nodes, Guid uid)
        {
            foreach (Node node in nodes)
            {
                if (node.Id == uid)
                    return node;
            }
            return null;
        }

        public static RectangleF GetNodeRect(this Node node)
        {
            RectangleF rect = new RectangleF();
            rect.Top = node.PositionY;
            rect.Left = node.PositionX;
            // An unfolded UI node gets its control size plus 40 on each axis, e.g. a 200x100
            // control at (10,20) gives right 250 and bottom 160. Other nodes are 100 wide and at
            // least 40 tall: DynamicHeight 25 gives 40, and 60 gives 60.
            if (node.NodeInstance is IUINodeInstance&& !node.Folded)
            {
                var ui = (IUINodeInstance)node.NodeInstance;//need control size
                rect.Bottom = rect.Top + 40 + ui.GetSize().Height;
                rect.Right = rect.Left + 40 + ui.GetSize().Width;
            }
            else
            {
                int height = Math.Max(node.DynamicHeight, 40);
                rect.Bottom = node.PositionY + height;
                rect.Right = node.PositionX + 100;
            }
            
            return rect;
        }

        public static int GWidth(this Node node)
        {
            var rect = GetNodeRect(node);
            // Convert.ToInt32 rounds to the nearest integer with halves going to even, e.g. a
            // width of 100.5 becomes 100.
            return Convert.ToInt32(rect.Right - rect.Left);
        }
        public static int GHeight(this Node node)
        {
            var rect = GetNodeRect(node);
            return Convert.ToInt32(rect.Bottom - rect.Top);
        }
    }
}
