using FlareTic.Core.Model.Timeliner.Interpolation;
using FlareTic.API;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
    /// <summary>
    /// Evaluate a track depending on the time, to return a value relative to what the track defines.
    /// The track has a set of KeyFrames, each KeyFrame has a specific value. This evaluator will
    /// sample the curve, determining values at precise "Times"
    /// </summary>
    /// <typeparam name="TValue">The value the track determines</typeparam>
    public abstract class TrackEvaluator<TValue> : ITrackEvaluator<TValue>
    {
        readonly Track<TValue> track;
        readonly INodeParameter<TValue> parameter;
        readonly IValueInterpolator<TValue> interpolator;

        public ITrack Track { get { return track; } }
        public INodeParameter Parameter { get { return parameter; } }

        public TrackEvaluator(Track<TValue> track, INodeParameter<TValue> parameter, IValueInterpolator<TValue> interpolator)
        {
            this.track = track;
            this.interpolator = interpolator;
            this.parameter = parameter;
        }

        #region ITrackEvaluator Membres

        public void Update(float time)
        {
            parameter.Value = GetValue(time);
        }

        /// <summary>
        /// Returns the interpolator default for an empty track; otherwise edge keyframes return
        /// before any search, an alias through the interpolator so its parent's value is added.
        /// </summary>
        public TValue GetValue(float time)
        {

            TValue result = interpolator.Default;

            if (track.KeyFrames.Count == 0) return result;

            Keyframe<TValue> edgehit = track.CheckEdgeCase(time);
            if (edgehit != null)
            {
                return edgehit.Parent == null ? edgehit.Value : interpolator.Interpolate(time, edgehit, edgehit);
            }



            return SequentialSeek(time);
        }

        /// <summary>
        /// Linear scan over neighbouring pairs, so lookup cost grows with the keyframe count;
        /// keyframes must be in time order.
        /// </summary>
        TValue SequentialSeek(float time)
        {
            var kfs = track.KeyFrames;
            for (int j = 0; j < kfs.Count - 1; j++)
            {
                Keyframe<TValue> first = kfs[j];
                Keyframe<TValue> second = kfs[j + 1];
                // Both ends are inclusive; a time on a shared keyframe matches the earlier pair
                // first.
                if (time >= first.Time && time <= second.Time)
                {
                    return interpolator.Interpolate(time, first, second);
                }
            }
            // Reached only when no pair brackets the time, such as with unordered keyframes.
            return interpolator.Default;
        }
        #endregion

    }
}
