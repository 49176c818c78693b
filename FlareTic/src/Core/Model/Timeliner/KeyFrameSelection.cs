/*
 * Groups selected keyframes by track and, when constructed, flattens them into one list of keys
 * and one list of tracks. Move shifts every selected key by one offset, then invalidates each
 * affected track.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Model.Timeliner
{
	/// <summary>
	/// Represents a collection of selected keyframes.
	/// </summary>
	public class KeyFrameSelection
	{
		private readonly IEnumerable<KeyframeTrackSelection> keyframesPerTrack;
		private readonly IList<ITrack> affectedTracks;
		private readonly IList<Keyframe> keyframes;

		public IList<Keyframe> KeyFrames => keyframes;

		public IList<ITrack> Tracks => affectedTracks;

		public IEnumerable<KeyframeTrackSelection> KeyframePerTrack => keyframesPerTrack;

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyFrameSelection"/> class.
		/// </summary>
		/// <param name="selection">
		/// The set of keyframes to include in this selection, grouped per track.
		/// </param>
		public KeyFrameSelection(IEnumerable<KeyframeTrackSelection> selection)
		{
			// Per-track selections with no keys are dropped, so Tracks holds only tracks with a
			// selected key.
			keyframesPerTrack = selection.Where(kts => kts.KeyFrames.Count() > 0).ToList();
			affectedTracks = keyframesPerTrack.Select(kfs => kfs.Track).ToList();
			keyframes = keyframesPerTrack.SelectMany(kfs => kfs.KeyFrames).ToList();
		}

		public KeyFrameSelection(KeyframeTrackSelection selection)
			: this(new[] { selection })
		{
		}

		public static KeyFrameSelection Empty
		{
			get { return new KeyFrameSelection(new List<KeyframeTrackSelection>()); }
		}

		public static KeyFrameSelection Single(ITrack track, Keyframe kf)
		{
			return new KeyFrameSelection(new List<KeyframeTrackSelection>()
			{
				new KeyframeTrackSelection(track, new[] {kf})
			});
		}


		/// <summary>
		/// Builds new lists but shares the same per-track selection objects and Keyframe instances,
		/// so moving a clone's keys moves the original's.
		/// </summary>
		public KeyFrameSelection Clone()
		{
			return new KeyFrameSelection(this.keyframesPerTrack);
		}


		public float MinimumTime
		{
			get
			{
				// Stays float.MaxValue when nothing is selected.
				float f = float.MaxValue;
				foreach (Keyframe kf in keyframes)
				{
					if (kf.Time < f)
						f = kf.Time;
				}

				return f;
			}
		}

		/// <summary>
		/// Example: dt 0.5 moves keys at 1 and 3 to 1.5 and 3.5, each raising TimeChanged; tracks
		/// are invalidated only after all keys have moved.
		/// </summary>
		public void Move(float dt)
		{
			foreach (Keyframe kf in KeyFrames)
			{
				kf.Time += dt;
			}

			foreach (ITrack track in Tracks)
			{
				track.Invalidate();
			}
		}

		public void InvalidateTracks()
		{
			foreach (ITrack track in this.Tracks)
				track.Invalidate();
		}


	}
}
