/*
 * Binds an OrbitCamera track to a node parameter, giving the base evaluator an
 * OrbitCameraInterpolator that blends distance, angles and target between keys.
 */
using FlareTic.API;
using FlareTic.Core.DX11.Rendering;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Evaluators
{
	public class OrbitCameraTrackEvaluator : TrackEvaluator<OrbitCamera>
	{
		public OrbitCameraTrackEvaluator(Track<OrbitCamera> track, INodeParameter<OrbitCamera> parameter)
			: base(track, parameter, new OrbitCameraInterpolator())
		{
		}
	}
}
