/*
 * Binds a string track to a node parameter; its StringInterpolator never blends, so the value
 * steps from key to key.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
	public class StringTrackEvaluator : TrackEvaluator<string>
	{
		public StringTrackEvaluator(Track<string> track, INodeParameter<string> parameter)
			: base(track, parameter, new StringInterpolator())
		{
		}
	}
}
