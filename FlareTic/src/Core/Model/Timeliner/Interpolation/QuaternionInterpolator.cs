/*
 * Blends rotation keys with Quaternion.Slerp using the eased factor from ComputeTime; Default is
 * the identity rotation.
 */
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class QuaternionInterpolator : IValueInterpolator<Quaternion>
	{
		public Quaternion Default => Quaternion.Identity;

		public Quaternion Interpolate(float time, Keyframe<Quaternion> left, Keyframe<Quaternion> right)
		{
			float t = InterpolatorExtentions.ComputeTime(time, left, right);
			return Quaternion.Slerp(left.Value, right.Value, t);
		}
	}
}
