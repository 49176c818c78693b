/*
 * Binds a Color4 track to a node parameter and gives the base evaluator a Color4Interpolator,
 * which blends keys with Color4.Lerp.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
	public class Color4TrackEvaluator : TrackEvaluator<Color4>
	{
		public Color4TrackEvaluator(Track<Color4> track, INodeParameter<Color4> parameter)
			: base(track, parameter, new Color4Interpolator())
		{
		}
	}
}
