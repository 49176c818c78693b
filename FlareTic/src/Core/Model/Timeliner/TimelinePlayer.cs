/*
 * Supplies the playback time that TimelineManager.Evaluate reads. Normally that time is a
 * stopwatch's elapsed time plus an offset set by Seek. With externalControl set, ManualTime in
 * seconds is returned instead and evaluation is requested on every call. NeedEval reports playing
 * or a pending seek or Invalidate, and it consumes the pending flag.
 */
namespace FlareTic.Core.Model.Timeliner
{
	using System;
	using System.Diagnostics;

	public class TimelinePlayer
	{
		public bool externalControl = false;

		private bool isplaying;
		private TimeSpan offset;
		private bool hasseek;
		private Stopwatch stopwatch;

		public TimelinePlayer()
		{
			this.stopwatch = new Stopwatch();
		}

		public TimeSpan CurrentTime
		{
			get
			{
				if (externalControl) return TimeSpan.FromSeconds(ManualTime);

				// For example, Seek(5) followed by 2 seconds of play gives 7 seconds.
				return this.stopwatch.Elapsed + this.offset;
			}
		}

        public float ManualTime { get; set; }

		#region Triggers
		public event EventHandler PlayStatusChanged;

		private void RaisePlayStatusChanged()
		{
			if (this.PlayStatusChanged != null)
			{
				this.PlayStatusChanged(this, new EventArgs());
			}
		}
		#endregion

		#region Accesors
		public bool IsPlaying
		{
			get { return this.isplaying; }
		}

		public void Stop()
		{
			this.isplaying = false;
			// Stop also returns the time to zero, unlike pausing through TogglePlay.
			this.stopwatch.Reset();
			this.offset = TimeSpan.Zero;

			this.RaisePlayStatusChanged();
		}

        public bool IsLooped { get; set; }

		public bool NeedEval
		{
			get
			{
				if (externalControl)
				{
					return true;
				}

				// Clearing hasseek here means a seek made while paused triggers exactly one
				// evaluation.
				bool needEval = this.hasseek || this.isplaying;
				this.hasseek = false;
				return needEval;
			}
		}
		#endregion

		#region Operations
		public void Invalidate()
		{
			this.hasseek = true;
		}

		public void Seek(float time)
		{
			this.stopwatch.Stop();
			// The stopwatch restarts from zero because offset now holds the whole time; a playing
			// timeline plays on from the new position.
			this.stopwatch.Reset();
			if (this.isplaying) this.stopwatch.Start();

			this.offset = TimeSpan.FromSeconds(time);
			this.hasseek = true;
		}

		/// <summary>
		/// Pausing keeps the stopwatch's elapsed time, so playing again resumes from the same
		/// position.
		/// </summary>
		public void TogglePlay()
		{
			this.isplaying = !this.isplaying;

			if (this.isplaying)
			{
				this.stopwatch.Start();
			}
			else
			{
				this.stopwatch.Stop();
			}

			this.RaisePlayStatusChanged();
		}
		#endregion
	}
}
