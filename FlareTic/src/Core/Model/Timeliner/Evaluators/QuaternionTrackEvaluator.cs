/*
 * Binds a Quaternion track to a node parameter and gives the base evaluator a
 * QuaternionInterpolator, which blends keys by spherical interpolation.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
	public class QuaternionTrackEvaluator : TrackEvaluator<Quaternion>
	{
		public QuaternionTrackEvaluator(Track<Quaternion> track, INodeParameter<Quaternion> parameter)
			: base(track, parameter, new QuaternionInterpolator())
		{
		}
	}
}
