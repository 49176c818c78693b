/*
 * Steps a bool track: the result is always the left key's value, whatever the time.
 */
namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class BoolInterpolator : IValueInterpolator<bool>
	{
		public bool Default => false;

		public bool Interpolate(float time, Keyframe<bool> left, Keyframe<bool> right)
		{
			return left.Value;
		}

	}

}
