/*
 * Returns the left key's value unchanged, so int tracks step rather than blend.
 */
namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class IntInterpolator : IValueInterpolator<int>
	{
		public int Default => 0;

		public int Interpolate(float time, Keyframe<int> left, Keyframe<int> right)
		{
			return left.Value;
		}
	}
}
