/*
 * Tracks a visible window From..To over a timeline, starting at the whole span 0..MaxTime. Pan
 * shifts the window and Zoom scales it about its center, and Clamp keeps both ends inside
 * 0..MaxTime.
 */
namespace FlareTic.Core.Model.Timeliner
{
	using System;

	public class TimeRange
	{
		private readonly Timeline timeline;
		private float from;
		private float to;

		public TimeRange(Timeline timeline)
		{
			if (timeline == null) throw new ArgumentNullException("timeline");

			this.from = 0;
			this.to = timeline.MaxTime;
			this.timeline = timeline;
		}

		public float From
		{
			get
			{
				return this.from;
			}
		}

		public float To
		{
			get
			{
				return this.to;
			}
		}

		public float Range
		{
			get
			{
				return this.to - this.from;
			}
		}

		public float Center
		{
			get
			{
				return (this.to + this.from) * 0.5f;
			}
		}

		public void Reset()
		{
			this.from = 0;
			this.to = this.timeline.MaxTime;
		}

		public void Pan(float offset)
		{
			// A pan that would reach 0 or MaxTime is dropped whole rather than shortened, so the
			// window's width never changes when panning.
			if (this.from + offset <= 0)
				return;
			if (this.to + offset >= this.timeline.MaxTime)
				return;

			this.from += offset;
			this.to += offset;
			
			Clamp();
		}

		/// <summary>
		/// Scales each half about the center. For example, From 2 and To 6 with amount 0.5 give
		/// center 4 and halves 1, so the window becomes 3..5. Amounts above 1 widen the window, and
		/// Clamp trims any end that leaves the timeline.
		/// </summary>
		public void Zoom(float amount)
		{
			float center = this.Center;

			float lowerHalf = center - this.from;
			lowerHalf *= amount;
			this.from = center - lowerHalf;

			float upperHalf = this.to - center;
			upperHalf *= amount;
			this.to = center + upperHalf;
			
			Clamp();
		}
		
		private void Clamp()
		{
			this.from = this.from <= 0 ? 0 : this.from;
			this.to = this.to > this.timeline.MaxTime ? this.timeline.MaxTime : this.to;
		}
	}
}
