using FlareTic.Core.Model.Graph;
using SharpDX;

namespace FlareTic.Graph.Model
{
    /// <summary>
    /// Implements a link cutter
    /// </summary>
    public class LinkCutter
    {
        /// <summary>
        /// Constructor to get x,y, boolean
        /// </summary>
        /// <param name="x">Start x position</param>
        /// <param name="y">Start y position</param>
        /// <param name="allowmultiple">Whether multiple links can be cut</param>
        public LinkCutter(int x, int y, bool allowmultiple)
        {
            // The origin is fixed here. Until Update is called, Destination equals Original, which
            // gives a zero-length cut.
            origx = x;
            origy = y;
            currx = x;
            curry = y;
            this.allowmultiple = allowmultiple;
        }


        int origx;
        int origy;
        int currx;
        int curry;
        /// <summary>
        /// Stored only for callers to read through AllowMultiple; nothing in this class uses it.
        /// </summary>
        bool allowmultiple;

        /// <summary>
        /// Checks multiple value
        /// </summary>
        public bool AllowMultiple
        {
            get
            {
                return allowmultiple;
            }
        }

        /// <summary>
        /// Returns the original point
        /// </summary>
        public Point Original
        {
            get
            {
                return new Point(origx, origy);
            }
        }

        /// <summary>
        /// Returns the current point
        /// </summary>
        public Point Destination
        {
            get
            {
                return new Point(currx, curry);
            }
        }

        /// <summary>
        /// Updates the current position with an x, y
        /// </summary>
        /// <param name="x">Current x position</param>
        /// <param name="y">Current y position</param>
        public void Update(int x, int y)
        {
            // Only the end point moves, so the cut always runs from Original to the latest
            // position.
            currx = x;
            curry = y;
        }
    }
}
