/*
 * Binds a Vector2 track to a node parameter, handing the base evaluator a Vector2Interpolator that
 * lerps between keys, alias offsets included.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
	public class Vector2TrackEvaluator : TrackEvaluator<Vector2>
	{
		public Vector2TrackEvaluator(Track<Vector2> track, INodeParameter<Vector2> parameter)
			: base(track, parameter, new Vector2Interpolator())
		{
		}
	}
}
