/*
 * Blends Vector3 keys linearly by the eased factor from ComputeTime. An alias key counts as its
 * own value plus its parent's, so parent (1,0,0) with alias (0,2,0) blends as (1,2,0).
 */
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class Vector3Interpolator : IValueInterpolator<Vector3>
	{
		public Vector3 Default => Vector3.Zero;

		public Vector3 Interpolate(float time, Keyframe<Vector3> left, Keyframe<Vector3> right)
		{
			Vector3 a = left.Parent == null ? left.Value : left.Value + left.Parent.Value;
			Vector3 b = right.Parent == null ? right.Value : right.Value + right.Parent.Value;
			float t = InterpolatorExtentions.ComputeTime(time, left, right);

			return Vector3.Lerp(a, b, t);
		}
	}
}
