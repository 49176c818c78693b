/*
 * Blends Color4 keys linearly by the eased factor from ComputeTime, without the alias parent
 * offset other types add; Default is white.
 */
using SharpDX;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class Color4Interpolator : IValueInterpolator<Color4>
	{
		public Color4 Default => Color4.White;

		public Color4 Interpolate(float time, Keyframe<Color4> left, Keyframe<Color4> right)
		{
			float t = InterpolatorExtentions.ComputeTime(time, left, right);
			return Color4.Lerp(left.Value, right.Value, t);
		}
	}
}
