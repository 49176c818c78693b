/*
 * Concrete evaluators for float, bool and int tracks. Each only passes its track and parameter to
 * the shared TrackEvaluator base, together with a new interpolator for its value type, so all
 * sampling logic lives in that base.
 */
using FlareTic.Core.Model.Timeliner.Interpolation;
using FlareTic.API;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
    public class ValueTrackEvaluator : TrackEvaluator<float>
    {
        public ValueTrackEvaluator(Track<float> track, INodeParameter<float> parameter)
            : base(track, parameter, new FloatInterpolator())
        { }
    }

    public class BoolTrackEvaluator : TrackEvaluator<bool>
    {
        public BoolTrackEvaluator(Track<bool> track, INodeParameter<bool> parameter)
            : base(track, parameter, new BoolInterpolator())
        { }
    }

    public class IntTrackEvaluator : TrackEvaluator<int>
    {
        public IntTrackEvaluator(Track<int> track, INodeParameter<int> parameter)
            : base(track, parameter, new IntInterpolator())
        { }
    }
}
