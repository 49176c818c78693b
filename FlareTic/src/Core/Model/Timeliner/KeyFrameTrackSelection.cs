/*
 * Holds two helpers for key time bounds. KeyframeTrackSelection pins one track to a fixed list of
 * its selected keys and reports their earliest and latest times. TrackRange keeps a changeable key
 * list and rescans it for its bounds on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Model.Timeliner
{
	/// <summary>
	/// Represents a collection of selected keyframes in the <see cref="Track"/>.
	/// </summary>
	public class KeyframeTrackSelection
	{
		private readonly ITrack track;
		private readonly IEnumerable<Keyframe> keyframes;

		public ITrack Track => track;

		public IEnumerable<Keyframe> KeyFrames => keyframes;

		public KeyframeTrackSelection(ITrack track, IEnumerable<Keyframe> keyframes)
		{
			if (track == null)
				throw new ArgumentNullException("track");
			if (keyframes == null)
				throw new ArgumentNullException("keyframes");

			this.track = track;
			// ToList snapshots the sequence, so later changes to the caller's collection leave
			// this selection as it is, and KeyFrames can be enumerated repeatedly.
			this.keyframes = keyframes.ToList();
		}

		/// <summary>
		/// With no keys, MinimumTime is float.MaxValue and MaximumTime float.MinValue, an inverted
		/// range.
		/// </summary>
		public float MinimumTime
		{
			get
			{
				float f = float.MaxValue;
				foreach (Keyframe kf in keyframes)
				{
					if (kf.Time < f)
						f = kf.Time;
				}

				return f;
			}
		}

		public float MaximumTime
		{
			get
			{
				float f = float.MinValue;
				foreach (Keyframe kf in keyframes)
				{
					if (kf.Time > f)
						f = kf.Time;
				}

				return f;
			}
		}
	}

	/// <summary>
	/// Represents the range of key frames the node has.
	/// </summary>
	public class TrackRange
	{
		private List<Keyframe> keyframes;
		private float min;
		private float max;
		private bool isUpdating;

		public TrackRange()
		{
			keyframes = new List<Keyframe>();
		}

		public IEnumerable<Keyframe> Keyframes
		{
			get { return keyframes; }
		}

		public TrackRange(IEnumerable<Keyframe> keyframes)
		{
			this.keyframes = keyframes.ToList();
			Invalidate();
		}

		/// <summary>
		/// No rescan here: From and To rescan on every read, so the bounds still follow the
		/// removal.
		/// </summary>
		public void Remove(Keyframe kf)
		{
			keyframes.Remove(kf);
		}

		public void Add(Keyframe kf)
		{
			if (min == float.MinValue)
				return;

			if (keyframes.Count == 0 || kf.Time >= min || kf.Time <= max)
			{
				keyframes.Add(kf);
				Invalidate();
			}
		}

		/// <summary>
		/// A full linear scan; with no keys min stays float.MaxValue and max float.MinValue.
		/// </summary>
		private void Invalidate()
		{
			if (isUpdating)
				return;

			min = float.MaxValue;
			max = float.MinValue;
			for (int i = 0; i < keyframes.Count; i++)
			{
				var kf = keyframes[i];
				min = kf.Time < min ? kf.Time : min;
				max = kf.Time > max ? kf.Time : max;
			}
		}

		public float From
		{
			get
			{
				Invalidate();
				return min;
			}
		}

		public float To
		{
			get
			{
				Invalidate();
				return max;
			}
		}

		public void InvalidateData()
		{
			Invalidate();
		}
	}
}
