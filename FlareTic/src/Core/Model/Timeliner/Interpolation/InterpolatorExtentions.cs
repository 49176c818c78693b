/*
 * Turns a playhead time into the blend factor that the blending interpolators feed to Lerp or
 * Slerp. First the raw fraction of the way from the left key to the right key is found. That
 * fraction is then reshaped by the left key's curve and ease mode through a Tweener function.
 * Bool, int and string interpolators do not call it.
 */
using FlareTic.Core.Maths;

namespace FlareTic.Core.Model.Timeliner.Interpolation
{
	public static class InterpolatorExtentions
	{
		/// <summary>
		/// Maps a time between two keys to an eased blend factor. The curve and ease mode come from
		/// the left key only, so a key's settings shape the segment that follows it. Two keys at the
		/// same time give 0.
		/// </summary>
		public static float ComputeTime(float time, Keyframe left, Keyframe right)
		{
			//time between 0 and 1
			float t = right.Time == left.Time ? 0 : (time - left.Time) / (right.Time - left.Time);
			// Example: left key at 2, right key at 4, time 3 gives a raw fraction of 0.5, which a
			// Linear left key returns unchanged. The fraction is not clamped, so a time outside
			// the two keys gives a value below 0 or above 1 before any curve is applied.
			switch (left.Interpolation)
			{
				// A factor of 0 holds the left key: Lerp and Slerp callers, and the float blend,
				// get the left key's value across the whole segment.
				case eKeyframeInterpolation.Point:
					return 0;
				// Each curve picks its Tweener function by ease mode. The default branch takes
				// every mode other than In, Out and InOut. Its result is cast to float for the
				// interpolators.
				case eKeyframeInterpolation.Quadratic:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.QuadEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.QuadEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.QuadEaseInOut(t);
						default:
							return (float)Tweener.QuadEaseOutIn(t);
					}
				// Same pattern for every curve below: only the Tweener function family changes,
				// the ease mode selection and its default branch do not.
				case eKeyframeInterpolation.Cubic:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.CubicEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.CubicEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.CubicEaseInOut(t);
						default:
							return (float)Tweener.CubicEaseOutIn(t);
					}
				case eKeyframeInterpolation.Quartic:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.QuarticEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.QuarticEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.QuarticEaseInOut(t);
						default:
							return (float)Tweener.QuarticEaseOutIn(t);
					}
				case eKeyframeInterpolation.Quintic:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.QuinticEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.QuinticEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.QuinticEaseInOut(t);
						default:
							return (float)Tweener.QuinticEaseOutIn(t);
					}
				case eKeyframeInterpolation.Sinusoidal:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.SinusoidalEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.SinusoidalEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.SinusoidalEaseInOut(t);
						default:
							return (float)Tweener.SinusoidalEaseOutIn(t);
					}
				case eKeyframeInterpolation.Exponential:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.ExponentialEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.ExponentialEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.ExponentialEaseInOut(t);
						default:
							return (float)Tweener.ExponentialEaseOutIn(t);
					}
				case eKeyframeInterpolation.Circular:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.CircularEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.CircularEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.CircularEaseInOut(t);
						default:
							return (float)Tweener.CircularEaseOutIn(t);
					}
				case eKeyframeInterpolation.Elastic:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.ElasticEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.ElasticEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.ElasticEaseInOut(t);
						default:
							return (float)Tweener.ElasticEaseOutIn(t);
					}
				case eKeyframeInterpolation.Back:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.BackEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.BackEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.BackEaseInOut(t);
						default:
							return (float)Tweener.BackEaseOutIn(t);
					}
				case eKeyframeInterpolation.Bounce:
					switch (left.EaseMode)
					{
						case eEaseMode.In:
							return (float)Tweener.BounceEaseIn(t);
						case eEaseMode.Out:
							return (float)Tweener.BounceEaseOut(t);
						case eEaseMode.InOut:
							return (float)Tweener.BounceEaseInOut(t);
						default:
							return (float)Tweener.BounceEaseOutIn(t);
					}
			}
			// Reached for Linear and for any curve value not listed above; the raw fraction is
			// used as is, giving an even blend across the segment.
			return t;
		}
	}
}
