/*
 * Returns the left key's text unchanged, so string tracks step between keys; Default is empty.
 */
namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public class StringInterpolator : IValueInterpolator<string>
	{
		public string Default => "";

		public string Interpolate(float time, Keyframe<string> left, Keyframe<string> right)
		{
			return left.Value;
		}
	}
}
