/*
 * Builds the Penner easing curves from one ease-in curve per family. Four families are lambdas,
 * and Elastic, Back and Bounce delegate to methods. Every public method takes its family's base
 * curve and either returns it as is or passes it to Out, InOut or OutIn, which reshape the input
 * and output so that no family needs its own out or in-out code. All the helpers are pure
 * functions of t with no shared state.
 */
using System;

namespace FlareTic.Core.Maths
{
    /// <summary>
    /// Penner-style easing curves over t in 0..1, each giving 0 at t = 0 and 1 at t = 1.
    /// EaseIn starts slow, EaseOut is EaseIn mirrored, EaseInOut is EaseIn over the first half and
    /// EaseOut over the second, and EaseOutIn is EaseOut over the first half and EaseIn over the
    /// second.
    /// </summary>
    public static class Tweener
    {
        private static readonly Func<double, double> Quad = t => t * t;
        private static readonly Func<double, double> Cubic = t => t * t * t;
        private static readonly Func<double, double> Quartic = t => t * t * t * t;
        private static readonly Func<double, double> Quintic = t => t * t * t * t * t;
        private static readonly Func<double, double> Sinusoidal = t => 1.0 - Math.Cos(t * Math.PI / 2.0);
        /// <summary>
        /// At t = 0 the power 2^(10(t-1)) is 2^-10, about 0.000977, not 0, so zero is returned
        /// outright to start the curve exactly at 0; at t = 1 the power is exactly 1.
        /// </summary>
        private static readonly Func<double, double> Exponential = t => t == 0.0 ? 0.0 : Math.Pow(2.0, 10.0 * (t - 1.0));
        /// <summary>
        /// Defined only for t in -1..1; beyond that the square root of a negative number gives NaN.
        /// </summary>
        private static readonly Func<double, double> Circular = t => 1.0 - Math.Sqrt(1.0 - t * t);
        private static readonly Func<double, double> Elastic = ElasticIn;
        private static readonly Func<double, double> Back = BackIn;
        private static readonly Func<double, double> Bounce = BounceIn;

        /// <summary>
        /// Amplitude 1, period 0.3.
        /// </summary>
        private static double ElasticIn(double t)
        {
            // At t = 0 the formula gives -2^-10 * sin(150 degrees), about -0.000488, so both ends
            // are returned as given to land exactly on 0 and 1.
            if (t == 0.0 || t == 1.0)
                return t;
            const double period = 0.3;
            // The quarter-period shift makes the sine -1 at t = 1, so the product there is -1 * -1
            // = 1 and the oscillation ends on the target value.
            const double shift = period / 4.0;
            return -Math.Pow(2.0, 10.0 * (t - 1.0)) * Math.Sin((t - 1.0 - shift) * (2.0 * Math.PI) / period);
        }

        /// <summary>
        /// Overshoots by about 10% (s = 1.70158).
        /// </summary>
        private static double BackIn(double t)
        {
            const double s = 1.70158;
            // The curve dips below zero before rising: its minimum is at t = 2s/(3(s+1)), about
            // 0.42, where it is about -0.1, and at t = 1 the bracket is (s+1) - s = 1.
            return t * t * ((s + 1.0) * t - s);
        }

        private static double BounceIn(double t)
        {
            // Mirrors BounceOut so the small arcs come first; Out(Bounce, t) mirrors it again and
            // gives BounceOut back.
            return 1.0 - BounceOut(1.0 - t);
        }

        private static double BounceOut(double t)
        {
            // Four parabolas scaled by 7.5625 = 2.75², each reaching 1 at its segment edges. The
            // first rises from 0 to 1 at t = 1/2.75. The later ones dip to 0.75, 0.9375 and
            // 0.984375 at centres 1.5, 2.25 and 2.625 over 2.75; for example, the second at offset
            // 0.5/2.75 gives 0.25 + 0.75 = 1.
            if (t < 1.0 / 2.75)
                return 7.5625 * t * t;
            if (t < 2.0 / 2.75)
            {
                t -= 1.5 / 2.75;
                return 7.5625 * t * t + 0.75;
            }
            if (t < 2.5 / 2.75)
            {
                t -= 2.25 / 2.75;
                return 7.5625 * t * t + 0.9375;
            }
            t -= 2.625 / 2.75;
            return 7.5625 * t * t + 0.984375;
        }

        private static double Out(Func<double, double> easeIn, double t)
        {
            // Point-reflects the curve through (0.5, 0.5): Quad at t = 0.25 gives 1 - 0.75² =
            // 0.4375.
            return 1.0 - easeIn(1.0 - t);
        }

        private static double InOut(Func<double, double> easeIn, double t)
        {
            // Runs easeIn at double speed over each half, scaled to half height, and makes the
            // second half the first one mirrored. Quad gives 0.125 at t = 0.25 and 1 - 0.25/2 =
            // 0.875 at t = 0.75, and both halves meet at 0.5.
            if (t < 0.5)
                return easeIn(2.0 * t) / 2.0;
            return 1.0 - easeIn(2.0 - 2.0 * t) / 2.0;
        }

        private static double OutIn(Func<double, double> easeIn, double t)
        {
            // The first half is the eased-out curve squeezed into 0..0.5 and the second is the
            // eased-in curve raised by 0.5, so both meet at 0.5. Quad at t = 0.25 gives (1 -
            // 0.25)/2 = 0.375.
            if (t < 0.5)
                return Out(easeIn, 2.0 * t) / 2.0;
            return 0.5 + easeIn(2.0 * t - 1.0) / 2.0;
        }

        /// <summary>
        /// Each EaseIn method returns its base curve unchanged; the other three forms of the family
        /// reuse that curve through Out, InOut and OutIn.
        /// </summary>
        public static double QuadEaseIn(double t)
        {
            return Quad(t);
        }

        public static double QuadEaseOut(double t)
        {
            return Out(Quad, t);
        }

        public static double QuadEaseInOut(double t)
        {
            return InOut(Quad, t);
        }

        public static double QuadEaseOutIn(double t)
        {
            return OutIn(Quad, t);
        }

        public static double CubicEaseIn(double t)
        {
            return Cubic(t);
        }

        public static double CubicEaseOut(double t)
        {
            return Out(Cubic, t);
        }

        public static double CubicEaseInOut(double t)
        {
            return InOut(Cubic, t);
        }

        public static double CubicEaseOutIn(double t)
        {
            return OutIn(Cubic, t);
        }

        public static double QuarticEaseIn(double t)
        {
            return Quartic(t);
        }

        public static double QuarticEaseOut(double t)
        {
            return Out(Quartic, t);
        }

        public static double QuarticEaseInOut(double t)
        {
            return InOut(Quartic, t);
        }

        public static double QuarticEaseOutIn(double t)
        {
            return OutIn(Quartic, t);
        }

        public static double QuinticEaseIn(double t)
        {
            return Quintic(t);
        }

        public static double QuinticEaseOut(double t)
        {
            return Out(Quintic, t);
        }

        public static double QuinticEaseInOut(double t)
        {
            return InOut(Quintic, t);
        }

        public static double QuinticEaseOutIn(double t)
        {
            return OutIn(Quintic, t);
        }

        public static double SinusoidalEaseIn(double t)
        {
            return Sinusoidal(t);
        }

        public static double SinusoidalEaseOut(double t)
        {
            return Out(Sinusoidal, t);
        }

        public static double SinusoidalEaseInOut(double t)
        {
            return InOut(Sinusoidal, t);
        }

        public static double SinusoidalEaseOutIn(double t)
        {
            return OutIn(Sinusoidal, t);
        }

        public static double ExponentialEaseIn(double t)
        {
            return Exponential(t);
        }

        public static double ExponentialEaseOut(double t)
        {
            return Out(Exponential, t);
        }

        public static double ExponentialEaseInOut(double t)
        {
            return InOut(Exponential, t);
        }

        public static double ExponentialEaseOutIn(double t)
        {
            return OutIn(Exponential, t);
        }

        public static double CircularEaseIn(double t)
        {
            return Circular(t);
        }

        public static double CircularEaseOut(double t)
        {
            return Out(Circular, t);
        }

        public static double CircularEaseInOut(double t)
        {
            return InOut(Circular, t);
        }

        public static double CircularEaseOutIn(double t)
        {
            return OutIn(Circular, t);
        }

        /// <summary>
        /// ElasticIn swings below 0 before its end (about -0.354 at t = 0.85), so the Out, InOut
        /// and OutIn forms built from it also leave 0..1 between their ends.
        /// </summary>
        public static double ElasticEaseIn(double t)
        {
            return Elastic(t);
        }

        public static double ElasticEaseOut(double t)
        {
            return Out(Elastic, t);
        }

        public static double ElasticEaseInOut(double t)
        {
            return InOut(Elastic, t);
        }

        public static double ElasticEaseOutIn(double t)
        {
            return OutIn(Elastic, t);
        }

        public static double BackEaseIn(double t)
        {
            return Back(t);
        }

        public static double BackEaseOut(double t)
        {
            return Out(Back, t);
        }

        public static double BackEaseInOut(double t)
        {
            return InOut(Back, t);
        }

        public static double BackEaseOutIn(double t)
        {
            return OutIn(Back, t);
        }

        public static double BounceEaseIn(double t)
        {
            return Bounce(t);
        }

        public static double BounceEaseOut(double t)
        {
            return Out(Bounce, t);
        }

        public static double BounceEaseInOut(double t)
        {
            return InOut(Bounce, t);
        }

        public static double BounceEaseOutIn(double t)
        {
            return OutIn(Bounce, t);
        }
    }
}
