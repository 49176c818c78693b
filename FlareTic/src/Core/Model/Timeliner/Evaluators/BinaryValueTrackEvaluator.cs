/*
 * Evaluates a keyframe track at a time by finding the surrounding pair of keyframes in a binary
 * interval tree and passing them to an interpolator. Update writes the result to a node parameter.
 * The tree is built once in the constructor from the track's keyframe list: each node covers an
 * index range, splits it at the middle index and stores that keyframe's time to steer lookups.
 * GetValue first asks the track for an edge case and descends the tree only when there is none.
 * RangeTreeElement and LeafTreeElement provide the same lookup as immutable branch and leaf nodes.
 */
using System;
using FlareTic.Core.Model.Timeliner.Interpolation;
using FlareTic.API;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
    public class BinaryValueTrackEvaluator<TValue> : ITrackEvaluator<TValue>
    {
        readonly Track<TValue> track;
        readonly IValueInterpolator<TValue> interpolator;
        readonly INodeParameter<TValue> parameter;

        /// <summary>
        /// Root of the tree over the whole keyframe list, set by BuildTree.
        /// </summary>
        IntervalTreeElement<TValue> root;

        public ITrack Track { get { return track; } }
        public INodeParameter Parameter { get { return parameter; } }

        public BinaryValueTrackEvaluator(Track<TValue> track, INodeParameter<TValue> parameter, IValueInterpolator<TValue> interpolator)
        {
            // Track and interpolator are required; parameter is not checked here, yet Update
            // writes to it, so Update needs one.
            if (track == null) throw new ArgumentNullException("track");
            if (interpolator == null) throw new ArgumentNullException("interpolator");

            this.track = track;
            this.interpolator = interpolator;
            this.parameter = parameter;

            BuildTree();
        }

        void BuildTree()
        {
            int idxmin = 0;
            // The root spans indices 0 to Count - 1; for 7 keyframes that is 0 to 6.
            int idxmax = track.KeyFrames.Count - 1;
            root = new IntervalTreeElement<TValue>();
            ProcessTree(root, idxmin, idxmax);
        }

        #region ITrackEvaluator Membres

        public void Update(float time)
        {
            parameter.Value = GetValue(time);
        }

        public TValue GetValue(float time)
        {
            Keyframe<TValue> edgehit;
            try
            {
                // A non-null result short-circuits the tree search; if this call throws, the
                // interpolator's default is returned instead.
                edgehit = track.CheckEdgeCase(time);
                if (edgehit != null)
                {
                    // Without a parent, the keyframe's own value is returned; otherwise the
                    // keyframe is interpolated against itself.
                    return edgehit.Parent == null ? edgehit.Value : interpolator.Interpolate(time, edgehit, edgehit);
                }
            }
            catch
            {
                return interpolator.Default;
            }

            // The tree keeps the keyframe objects and the middle times copied at construction, so
            // lookups follow the keyframe list as it was then.
            var kfpair = root.GetInterval(time);
            return interpolator.Interpolate(time, kfpair.Item1, kfpair.Item2);
        }
        #endregion

        #region BinaryTree
        void ProcessTree(IntervalTreeElement<TValue> current, int idxmin, int idxmax)
        {
            current.Left = track.KeyFrames[idxmin];
            current.Right = track.KeyFrames[idxmax];
            current.TimeRange = current.Left.Time - current.Right.Time;
            // Adjacent indices, or a single index, make a leaf that holds the final keyframe pair.
            if ((idxmax - idxmin) < 2)
            {
                current.IsLeaf = true;

            }
            else
            {
                // Middle index: for indices 0 to 6, middle is 3, giving children 0 to 3 and 3 to 6.
                int middle = (idxmax - idxmin) / 2;
                middle += idxmin;

                IntervalTreeElement<TValue> childleft = new IntervalTreeElement<TValue>();
                IntervalTreeElement<TValue> childright = new IntervalTreeElement<TValue>();

                current.IsLeaf = false;
                current.ChildLeft = childleft;
                current.ChildRight = childright;
                current.MiddleTime = track.KeyFrames[middle].Time;

                // Both children include the middle keyframe, so neighbouring leaves share an end:
                // 0 to 3 splits into 0 to 1 and 1 to 3, and 1 to 3 into 1 to 2 and 2 to 3.
                ProcessTree(childleft, idxmin, middle);
                ProcessTree(childright, middle, idxmax);
            }

        }
        #endregion
    }

    public class IntervalTreeElement<T> : IIntervalTreeElement<T>
    {
        public float TimeRange;
        public Keyframe<T> Left;
        public Keyframe<T> Right;
        public bool IsLeaf;
        public float MiddleTime;
        public IntervalTreeElement<T> ChildLeft;
        public IntervalTreeElement<T> ChildRight;

        #region IIntervalTreeElement<T> Membres

        public Tuple<Keyframe<T>, Keyframe<T>> GetInterval(float time)
        {
            if (IsLeaf)
            {
                return new Tuple<Keyframe<T>, Keyframe<T>>(Left, Right);
            }
            else
            {
                // A time equal to MiddleTime goes right, to the interval that starts at the middle
                // keyframe.
                if (time < MiddleTime)
                {
                    return ChildLeft.GetInterval(time);
                }
                else
                {
                    return ChildRight.GetInterval(time);
                }
            }

        }

        #endregion
    }

    public class RangeTreeElement<T> : IIntervalTreeElement<T>
    {
        readonly IIntervalTreeElement<T> left;
        readonly IIntervalTreeElement<T> right;
        readonly float middletime;

        public RangeTreeElement(IIntervalTreeElement<T> left, IIntervalTreeElement<T> right, float middletime)
        {
            this.left = left;
            this.right = right;
            this.middletime = middletime;
        }

        #region IIntervalTreeElement<T> Membres

        public Tuple<Keyframe<T>, Keyframe<T>> GetInterval(float time)
        {
            // Same rule as the mutable node: a time equal to middletime descends right.
            if (time < middletime)
            {
                return left.GetInterval(time);
            }
            else
            {
                return right.GetInterval(time);
            }
        }

        #endregion
    }

    public class LeafTreeElement<T> : IIntervalTreeElement<T>
    {
        readonly Keyframe<T> left;
        readonly Keyframe<T> right;

        public LeafTreeElement(Keyframe<T> left, Keyframe<T> right)
        {
            this.left = left;
            this.right = right;
        }

        #region IIntervalTreeElement<T> Membres

        public Tuple<Keyframe<T>, Keyframe<T>> GetInterval(float time)
        {
            // Returns its fixed pair for any time; the caller picks this leaf by descending from a
            // branch.
            return new Tuple<Keyframe<T>, Keyframe<T>>(left, right);
        }

        #endregion
    }
}
