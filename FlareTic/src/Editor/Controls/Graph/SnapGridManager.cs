/*
 * Snaps points to the nearest corner of a square grid of CellSize units, 20 by default. It also
 * tracks the latest drag position for each source object and exposes them as RulerPositions.
 * Dragging records or overwrites a source's point. EndDrag snaps the final point and then clears
 * every tracked drag.
 */
using System;
using System.Collections.Generic;
using SharpDX;

namespace FlareTic.Editor.Controls.Graph
{
    public class SnapGridManager
    {
        public SnapGridManager()
        {
            cellsize = 20;
            showgrid = true;
        }

        int cellsize;
        bool showgrid;

        Dictionary<object, Vector2> dragpoints = new Dictionary<object, Vector2>();

        public void Dragging(object source, Vector2 p)
        {
            dragpoints[source] = p;
        }

        /// <summary>
        /// Rounds to the nearest multiple of CellSize, with ties going up. With size 20, 27 gives
        /// f=1, c=2, distances 7 and 13, so 20. The value 30 ties at 10 and 10 and gives 40. The
        /// value -7 floors to f=-1, c=0 and gives 0.
        /// </summary>
        double SnapElement(double value)
        {
            if (value % CellSize == 0)
            {
                return value;
            }
            else
            {
                int f = (int)Math.Floor(value / CellSize);
                int c = f + 1;
                double dleft = Math.Abs(value - ((f) * CellSize));
                double dright = Math.Abs(value - ((c) * CellSize));
                return (dleft < dright ? f : c) * CellSize;
            }
        }

        public Vector2 SnapPoint(Vector2 p)
        {
            Vector2 res = p;
            res.X = (float)SnapElement(p.X);
            res.Y = (float)SnapElement(p.Y);
            return res;
        }

        public Vector2 EndDrag(object source, Vector2 p)
        {
            dragpoints.Remove(source);
            Vector2 res = p;
            res.X = (float)SnapElement(p.X);
            res.Y = (float)SnapElement(p.Y);
            // Clears the points of all sources, not only this one, so every ruler goes away when
            // any drag ends.
            dragpoints.Clear();
            return res;
        }

        public void Clear()
        {
            dragpoints.Clear();
        }

        public int CellSize
        {
            get
            {
                return cellsize;
            }
            set
            {
                // Zero or negative sizes are rejected because SnapElement divides by and takes the
                // modulo of the size.
                if (value <= 0)
                {
                    throw new ArgumentException("Cell size must be at least 1");
                }
                cellsize = value;
            }
        }

        public IEnumerable<Vector2> RulerPositions
        {
            get
            {
                // Returns the dictionary's live value collection, so it reflects later drags.
                return dragpoints.Values;
            }
        }

        public bool ShowGrid
        {
            get
            {
                return showgrid;
            }
            set
            {
                showgrid = value;
            }
        }
    }

}
