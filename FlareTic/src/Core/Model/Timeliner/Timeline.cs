/*
 * Holds the track groups, one per patch, the time rulers and the total length. Every ruler add and
 * remove re-sorts the rulers by time, and FindPreviousRuler depends on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Evaluators;
using FlareTic.Core.Model.Timeliner.Interpolation;

using SharpDX;

namespace FlareTic.Core.Model.Timeliner
{
	public class Timeline
	{
		private float maxtime;
		private List<TrackGroup> groups = new List<TrackGroup>();
		private List<Ruler> rulers = new List<Ruler>();

		public IReadOnlyList<TrackGroup> Groups => groups;

		public IReadOnlyList<Ruler> Rulers => rulers;

		public Timeline()
		{
			maxtime = 480;
		}

		public void Clear()
		{
			// MaxTime is left as it is.
			groups.Clear();
			rulers.Clear();
		}

		public TrackGroup AddGroup(AbstractPatch patch, Func<string> name)
		{
			// A patch already present returns its existing group and the new name function is
			// ignored, so each patch has at most one group.
			foreach (var group in groups)
			{
				if (group.Patch == patch)
				{
					return group;
				}
			}

			TrackGroup g = new TrackGroup(patch, name);
			groups.Add(g);
			return g;
		}

		public Ruler AddRuler(float time)
		{
			Ruler r = new Ruler(time);
			AddRuler(r);
			return r;
		}

		public void AddRuler(Ruler r)
		{
			rulers.Add(r);
			InvalidateRuler();
		}

		public void RemoveRuler(Ruler r)
		{
			rulers.Remove(r);
			InvalidateRuler();
		}

		/// <summary>
		/// Example with rulers at 1, 3 and 5: time 4 gives the ruler at 3; time 3 gives the one at
		/// 1, since a ruler exactly at the time is skipped; time 1 or less gives null; time 6 gives
		/// 5.
		/// </summary>
		public Ruler FindPreviousRuler(float time)
		{
			if (rulers.Count == 0)
				return null;
			if (time <= rulers[0].Time)
			{
				return null;
			}

			for (int i = 1; i < rulers.Count; i++)
			{
				if (time <= rulers[i].Time)
				{
					return rulers[i - 1];
				}
			}
			return rulers.Last();
		}

		public void MoveGroup(TrackGroup group, bool down)
		{
			int index = groups.IndexOf(group);

			if (index == -1)
				return;

			int other;
			if (down)
				other = index + 1;
			else other = index - 1;

			// Moving past either end does nothing.
			if (other > -1 && other < groups.Count)
			{
				var g = groups[other];
				groups[other] = groups[index];
				groups[index] = g;
			}
		}

		public void InvalidateRuler()
		{
			// Changing a ruler's Time directly leaves the list unsorted until this runs again.
			rulers.Sort(new RuleComparer());
		}

		/// <summary>
		/// This value is set to 480 in the constructor; a loaded timeline sets its own.
		/// </summary>
		public float MaxTime { get { return maxtime; } set { maxtime = value; } }
	}

	public class RuleComparer : IComparer<Ruler>
	{
		public int Compare(Ruler x, Ruler y)
		{
			return x.Time.CompareTo(y.Time);
		}
	}


	public class Ruler : IComparable<Ruler>
	{
		private float time;

		public float Time { get => time; set => time = value; }

		public Ruler(float time)
		{
			Time = time;
		}

		public int CompareTo(Ruler other)
		{
			return Time.CompareTo(other.Time);
		}
	}
}
