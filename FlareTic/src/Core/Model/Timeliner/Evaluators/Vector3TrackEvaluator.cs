/*
 * Binds a Vector3 track to a node parameter, handing the base evaluator a Vector3Interpolator that
 * lerps between keys, alias offsets included.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
	public class Vector3TrackEvaluator : TrackEvaluator<Vector3>
	{
		public Vector3TrackEvaluator(Track<Vector3> track, INodeParameter<Vector3> parameter)
			: base(track, parameter, new Vector3Interpolator())
		{
		}
	}
}
