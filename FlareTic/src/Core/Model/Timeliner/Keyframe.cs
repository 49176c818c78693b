/*
 * Defines timeline keys: a time with its curve and ease settings, plus a typed value. A key can
 * alias another through Parent, and the float and vector interpolators then add the parent's value
 * to the alias's own.
 */
using System;

using FlareTic.Core.DX11.Rendering;
using FlareTic.Core.Model.Graph;

using SharpDX;
using SharpDX.Direct2D1;

namespace FlareTic.Core.Model.Timeliner
{

	public abstract class Keyframe
	{
		private float time;
		private eKeyframeInterpolation interpolation;
		private eEaseMode easeMode;
		
		public Keyframe(float time)
		{
			// New keys start Linear with ease mode In; the mode only takes effect once a curve
			// that CanEase is chosen.
			Time = time;
			Interpolation = eKeyframeInterpolation.Linear;
			EaseMode = eEaseMode.In;
		}

		public abstract Keyframe Clone();
		public abstract Keyframe CloneAlias();
		public abstract Keyframe RawParent
		{
			get;
		}

		public float Time
		{
			get { return time; }
			set
			{
				// Raised only on a real change, so setting the same time again raises nothing.
				if (time != value)
				{
					time = value;
					if (TimeChanged != null)
						this.TimeChanged(this, new EventArgs());
				}
			}
		}

		public eKeyframeInterpolation Interpolation
		{ get => interpolation; set => interpolation = value; }
		public eEaseMode EaseMode { get => easeMode; set => easeMode = value; }

		public event EventHandler TimeChanged;
	}

	public class Keyframe<TValue> : Keyframe
	{
		private TValue value;
		private Keyframe<TValue> parent;

		public TValue Value { get => value; set => this.value = value; }
		public Keyframe<TValue> Parent { get => parent; set => parent = value; }

		public Keyframe(float time, TValue value)
			: base(time)
		{
			Value = value;
		}

		public override Keyframe Clone()
		{
			return new Keyframe<TValue>(Time, Value) { Interpolation = Interpolation, EaseMode = EaseMode };
		}

		public override Keyframe CloneAlias()
		{
			// The alias starts at default(TValue), so on float and vector tracks it first follows
			// its parent exactly; Clone, by contrast, copies the value but not Parent.
			return new Keyframe<TValue>(Time, default(TValue)) { Interpolation = Interpolation, EaseMode = EaseMode, Parent = this };
		}

		public override Keyframe RawParent => parent;
	}

	public static class KeyFrameExtensions
	{
		public static bool CanEase(this Keyframe keyframe)
		{
			// Matches ComputeTime, where Point always gives 0 and Linear the raw fraction, so ease
			// mode has no effect for either.
			return keyframe.Interpolation != eKeyframeInterpolation.Linear && keyframe.Interpolation != eKeyframeInterpolation.Point;
		}
	}
}
