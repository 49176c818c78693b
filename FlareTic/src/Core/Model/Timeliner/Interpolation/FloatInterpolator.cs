/*
 * Blends float keys linearly by the eased factor from ComputeTime. A key with a Parent counts as
 * its own value plus the parent's, so parent 2 and alias 0.5 blend as 2.5.
 */
namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class FloatInterpolator : IValueInterpolator<float>
	{
		public float Default => 0;

		public float Interpolate(float time, Keyframe<float> left, Keyframe<float> right)
		{
			float t = InterpolatorExtentions.ComputeTime(time, left, right);
			float a = left.Parent == null ? left.Value : left.Value + left.Parent.Value;
			float b = right.Parent == null ? right.Value : right.Value + right.Parent.Value;


			return (1 - t) * a + t * b;
		}

	}

}
