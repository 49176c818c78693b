/*
 * Stores one parameter's keyframes of a single value type, plus TrackRange selections that collect
 * the keyframes falling within their bounds. Changes to the keyframe list end in Invalidate, which
 * re-sorts by time and raises KeyFramesChanged. The non-generic members serve ITrack callers that
 * do not know TValue. They take a base Keyframe and skip one of another type. TrackExtensions adds
 * a lookup of the latest key before a given time.
 */
namespace FlareTic.Core.Model.Timeliner
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FlareTic.Core.Model.Graph;

    public class Track<TValue> : ITrack
	{
        private readonly Node node;
		private readonly Func<string> name;

		/// <summary>
		/// Sorted by Time after each Invalidate. CheckEdgeCase relies on the first entry being the
		/// earliest and the last the latest.
		/// </summary>
		private List<Keyframe<TValue>> keyframes = new List<Keyframe<TValue>>();
		private List<TrackRange> ranges = new List<TrackRange>();

		public Track(Node node, string pname, Func<string> name)
		{
            this.node = node;
			this.name = name;
            this.pname = pname;
        }

        private readonly string pname;

        public string ParameterName { get { return pname; } }

		public Type DataType
		{
			get
			{
				return typeof(TValue);
			}
		}

        public Guid NodeId { get { return node.Id; } }
        public Guid PatchId { get { return ((AbstractPatch)node.ParentPatch).Id; } }

		public event EventHandler KeyFramesChanged;

		#region Accessors
		public IReadOnlyList<Keyframe<TValue>> KeyFrames
		{
			get
			{
				return this.keyframes;
			}
		}

		public IReadOnlyList<TrackRange> Ranges
		{
			get
			{
				return this.ranges;
			}
		}
		#endregion

		#region Operations
		public void AddRange(TrackRange range)
		{
			this.ranges.Add(range);
		}

		public void RemoveRange(TrackRange range)
		{
			this.ranges.Remove(range);
		}

		public int IndexOf(Keyframe<TValue> kf)
		{
			for (int i = 0; i < this.keyframes.Count; i++)
			{
				if (this.keyframes[i] == kf)
				{
					return i;
				}
			}

			return -1;
		}

		public IReadOnlyList<Keyframe> RawKeyFrames
		{
			get
			{
				return this.keyframes;
			}
		}

		/// <summary>
		/// Keys are appended unsorted and put in order by Invalidate. Ranges are not updated here,
		/// unlike in AddKeyFrame(Keyframe).
		/// </summary>
		public void AddKeyFrames(IEnumerable<Keyframe<TValue>> keyframes)
		{
			this.keyframes.AddRange(keyframes);
			this.Invalidate();
		}

        /// <summary>
        /// Goes through the non-generic AddKeyFrame, so the new key joins every range that covers
        /// its time.
        /// </summary>
        public Keyframe<TValue> AddKeyFrame(float time, TValue value)
        {
            var newkf = new Keyframe<TValue>(time, value);
            this.AddKeyFrame(newkf);
            return newkf;
        }

        /// <summary>
        /// Removes the key from every range that holds it and keeps those ranges even when they
        /// become empty. The Keyframe overload below updates only the first such range and drops it
        /// once empty.
        /// </summary>
        public void RemoveKeyFrame(Keyframe<TValue> kf)
		{
			this.keyframes.Remove(kf);

			foreach (var r in this.ranges)
			{
				if (r.Keyframes.Contains(kf))
				{
					r.Remove(kf);
				}
			}

			this.Invalidate();
		}

		public void Invalidate()
		{
			// Orders by Time. Keys that share a time have no fixed order among themselves.
			this.keyframes.Sort((k1, k2) => k1.Time < k2.Time ? -1 : 1);

			if (this.KeyFramesChanged != null)
			{
				this.KeyFramesChanged(this, new EventArgs());
			}
		}
#endregion

#region ITrack strongly-typed implementation
		public string Name
		{
			get
			{
				// Rebuilt on each read. For example, a node titled Blur with a name function
				// giving Width yields "Blur-Width".
				return this.node.Title + "-" + this.name();
			}
		}

		/// <summary>
		/// Returns the first or last keyframe when time lies at or outside the keys' ends, and null
		/// when it lies within them and interpolation is needed. An empty track throws.
		/// </summary>
		public Keyframe<TValue> CheckEdgeCase(float time)
		{
			if (this.keyframes.Count == 0)
			{
				throw new InvalidOperationException("No keyframes in that track");
			}

			// With keys at 1 and 4, time 0 returns the key at 1, time 5 returns the key at 4, and
			// time 2 returns null.
			if (time <= this.keyframes[0].Time)
			{
				return this.keyframes[0];
			}

			if (time >= this.keyframes[this.keyframes.Count - 1].Time)
			{
				return this.keyframes[this.keyframes.Count - 1];
			}

			return null;
		}

        public void RemoveKeyFrame(Keyframe kf)
        {
            // A key not found with == leaves the track and its ranges untouched and raises no
            // event.
            var k = this.keyframes.Where(kff => kff == kf).FirstOrDefault();
            if (k != null)
            {
                this.keyframes.Remove(k);
                
                // Only the first range holding the key is updated, and that range is removed from
                // the list once it has no keys left.
                var r = ranges.Where(rr => rr.Keyframes.Contains(kf)).FirstOrDefault();
                if (r != null)
                {
                    r.Remove(kf);
                    if (r.Keyframes.Count() < 1)
                    {
                        ranges.Remove(r);
                    }
                }

                this.Invalidate();
            }
        }

		public void AddKeyFrame(Keyframe kf)
		{
			// A key of another value type is ignored without error.
			if (kf is Keyframe<TValue>)
			{
				this.keyframes.Add((Keyframe<TValue>)kf);
                
				this.CheckAddRange(kf);
                
				this.Invalidate();
			}
		}

        private void CheckAddRange(Keyframe kf)
        {
            foreach (var r in ranges)
            {
                // Bounds are inclusive, so a range 2..5 takes keys at 2, at 5 and in between.
                if (r.From <= kf.Time && r.To >= kf.Time)
                {
                    r.Add(kf);
                }
            }
        }

        /// <summary>
        /// Wraps around at the end. With three keys, Next of the third key returns the first.
        /// </summary>
        public Keyframe Next(Keyframe current)
		{
			int index = -1;

			for (int i = 0; i < this.keyframes.Count; i++)
			{
				if (this.keyframes[i] == current)
				{
					index = i;
				}
			}

			if (index > -1)
			{
				index += 1;
				index = index >= this.keyframes.Count ? 0 : index;
			}

			return this.keyframes[index];
		}

		/// <summary>
		/// Mirror of Next. Previous of the first key wraps to the last.
		/// </summary>
		public Keyframe Previous(Keyframe current)
		{
			int index = -1;

			for (int i = 0; i < this.keyframes.Count; i++)
			{
				if (this.keyframes[i] == current)
				{
					index = i;
				}
			}

			if (index > -1)
			{
				index -= 1;
				index = index < 0 ? this.keyframes.Count - 1 : index;
			}

			return this.keyframes[index];
		}
		#endregion
	}

	public static class TrackExtensions
	{
		/// <summary>
		/// Walks the keys from the end and returns the value of the latest key strictly before
		/// time. With keys at 1 and 3, time 3 gives the value at 1. An empty track, or a time at or
		/// before every key, gives default(T).
		/// </summary>
		public static T GetLastKeyFrameValue<T>(this Track<T> track, float time)
		{
			foreach (Keyframe<T> k in track.KeyFrames.Reverse())
			{
				if (time > k.Time)
				{
					return k.Value;
				}
			}

			return default(T);
		}
	}
}
