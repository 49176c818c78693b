/*
 * Blends Vector2 keys linearly by the eased factor from ComputeTime. An alias key counts as its
 * own value plus its parent's: parent (1,1) with alias (0.5,0) is blended as (1.5,1).
 */
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class Vector2Interpolator : IValueInterpolator<Vector2>
	{
		public Vector2 Default => Vector2.Zero;

		public Vector2 Interpolate(float time, Keyframe<Vector2> left, Keyframe<Vector2> right)
		{
			Vector2 a = left.Parent == null ? left.Value : left.Value + left.Parent.Value;
			Vector2 b = right.Parent == null ? right.Value : right.Value + right.Parent.Value;
			float t = InterpolatorExtentions.ComputeTime(time, left, right);

			return Vector2.Lerp(a, b, t);
		}
	}
}
