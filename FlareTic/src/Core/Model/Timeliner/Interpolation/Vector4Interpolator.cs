/*
 * Blends Vector4 keys linearly by the eased factor from ComputeTime. An alias key counts as its
 * own value plus its parent's, so an alias holding zero follows its parent exactly.
 */
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class Vector4Interpolator : IValueInterpolator<Vector4>
	{
		public Vector4 Default => Vector4.Zero;

		public Vector4 Interpolate(float time, Keyframe<Vector4> left, Keyframe<Vector4> right)
		{
			Vector4 a = left.Parent == null ? left.Value : left.Value + left.Parent.Value;
			Vector4 b = right.Parent == null ? right.Value : right.Value + right.Parent.Value;
			float t = InterpolatorExtentions.ComputeTime(time, left, right);

			return Vector4.Lerp(a, b, t);
		}
	}
}
