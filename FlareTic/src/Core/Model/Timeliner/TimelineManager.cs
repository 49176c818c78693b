/*
 * Ties a Timeline to its playback clock, keyframe factory, undo stack and view range, and keeps
 * one evaluator per registered node parameter. RegisterTrack names a group after the parameter's
 * parent patch, then TrackFactory creates the track and evaluator, and both are recorded in
 * evaluators and tracklist. Evaluate passes the player's time in seconds to every evaluator when
 * the player asks for it. Optimize replaces evaluators of heavily keyed tracks with ones from
 * BinaryInterpolatorFactory, and Clear resets the timeline and both collections together so they
 * stay in step.
 */
namespace FlareTic.Core.Model.Timeliner
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using FlareTic.API;
	using FlareTic.Core.Commands;
	using FlareTic.Core.Model.Graph;
	using FlareTic.Core.Model.Timeliner.Evaluators;
	using FlareTic.Graph.Model;

	public class TimelineManager
	{
		private readonly Timeline timeline;
		private readonly TimelinePlayer player;
		private readonly KeyFrameFactory kfFactory;
		private readonly UndoRedoStack undoStack;
		private readonly TimeRange timeRange;
		/// <summary>
		/// Evaluators in registration order. Optimize replaces entries by index, so the list keeps
		/// its length while its objects change.
		/// </summary>
		private List<ITrackEvaluator> evaluators = new List<ITrackEvaluator>();
		/// <summary>
		/// Keys decide IsRegistered, so a parameter gets one track until Clear empties this map.
		/// </summary>
		private Dictionary<INodeParameter, ITrack> tracklist = new Dictionary<INodeParameter, ITrack>();

		public TimelineManager(Timeline timeline)
		{
			this.timeline = timeline;
			this.player = new TimelinePlayer();
			this.kfFactory = new KeyFrameFactory(this.player);
			this.undoStack = new UndoRedoStack();
			this.timeRange = new TimeRange(this.timeline);
		}

		public Timeline Timeline
		{
			get
			{
				return this.timeline;
			}
		}

		public TimelinePlayer Player
		{
			get
			{
				return this.player;
			}
		}

		public TimeRange TimeRange
		{
			get
			{
				return this.timeRange;
			}
		}

		public UndoRedoStack UndoRedoStack
		{
			get
			{
				return this.undoStack;
			}
		}

		public KeyFrameFactory KeyframeFactory
		{
			get
			{
				return this.kfFactory;
			}
		}

        public bool CanAdd(Type t)
        {
            return TrackFactory.CanAdd(t);
        }

		/// <summary>
		/// Empties the timeline and drops every registered parameter and its evaluator, so the
		/// same parameters can be registered again.
		/// </summary>
		public void Clear()
		{
			this.timeline.Clear();
			this.evaluators.Clear();
			this.tracklist.Clear();
		}

		public void Evaluate()
		{
			// Reading NeedEval also clears the player's pending seek flag. With nothing playing
			// and no seek, the evaluators are left alone.
			if (this.player.NeedEval)
			{
				float time = (float)this.player.CurrentTime.TotalSeconds;
				this.evaluators.ForEach(e => e.Update(time));
			}
		}

		public ITrack GetTrack(INodeParameter p)
		{
			// The indexer throws KeyNotFoundException for a parameter that was never registered.
			return this.tracklist[p];
		}

		public bool IsRegistered(FlareTic.API.INodeParameter parameter)
		{
			return this.tracklist.ContainsKey(parameter);
		}

		public ITrack RegisterTrack(Project project, Node node, FlareTic.API.INodeParameter parameter)
		{
			// A parameter that is already registered, or whose type is unsupported, yields null
			// instead of a track.
			if (!this.IsRegistered(parameter) && this.CanAdd(parameter.ParameterType))
			{
				// Group names are functions, so a node title read inside them is looked up again
				// each time the name is asked for.
				Func<string> name = () => "Unknown";
				if (project.PatchToNode.ContainsKey((FlareTic.Graph.Interface.IInternalPatch)node.ParentPatch))
				{
					// For a patch listed in LocalAutomatons, the group takes the title of the node
					// whose patch it maps to, plus " (A)". Otherwise the group takes the title of
					// the patch's own node.
					if (project.LocalAutomatons.ContainsKey(node.ParentPatch))
					{
						var parentnode = project.PatchToNode[(FlareTic.Graph.Interface.IInternalPatch)project.LocalAutomatons[node.ParentPatch]];
						name = () => parentnode.Title + " (A)";
					}
					else
					{
						var n = project.PatchToNode[(FlareTic.Graph.Interface.IInternalPatch)node.ParentPatch];
						name = () => n.Title;
					}
				}
				else if (node.ParentPatch is FlareTic.Graph.Model.Root.RootPatch)
				{
					name = () => "Root";
				}
				else if (node.ParentPatch is FlareTic.Graph.Model.AutomatonPatch)
				{
					name = () => "Automaton";
				}

				var group = this.Timeline.AddGroup((AbstractPatch)node.ParentPatch, name);
				return this.AddTrack(node, () => parameter.Name, group, parameter);
			}

			return null;
		}

		private FlareTic.Core.Model.Timeliner.ITrack AddTrack(Node node, Func<string> name, TrackGroup group, FlareTic.API.INodeParameter parameter)
		{
			// A null evaluator means TrackFactory matched no type. The CanAdd check in
			// RegisterTrack keeps supported types away from the NotSupportedException branch.
			var evaluator = TrackFactory.AddTrack(node, name, group, parameter);

			if (evaluator != null)
			{
				this.evaluators.Add(evaluator);
				// Dictionary.Add throws on a duplicate key, which the IsRegistered check in
				// RegisterTrack rules out.
				this.tracklist.Add(parameter, evaluator.Track);

				return evaluator.Track;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Only tracks with strictly more than minKeyframes keys are switched. With 100, a track of
		/// 100 keys keeps its evaluator and one of 101 gets a new one. Each call builds those
		/// evaluators anew.
		/// </summary>
		public void Optimize(int minKeyframes)
		{
			for (int i = 0; i < this.evaluators.Count; i++)
			{
				var evaluator = this.evaluators[i];
				if (evaluator.Track.RawKeyFrames.Count > minKeyframes)
				{
					var bevaluator = BinaryInterpolatorFactory.GetBinaryEvaluator(evaluator.Track, evaluator.Parameter);
					this.evaluators[i] = bevaluator;
				}
			}
		}

		public ITrackEvaluator<T> GetEvaluator<T>(ITrack track)
		{
			// First throws InvalidOperationException when no evaluator holds this track, and the
			// cast fails unless that evaluator implements ITrackEvaluator<T>.
			return (ITrackEvaluator<T>)this.evaluators.Where(te => te.Track == track).First();
		}

		public ITrackEvaluator<T> FindEvaluator<T>(string groupname, string trackname)
		{
			// Matches the group name, the track name and the track's value type. The first match
			// wins, and null means none matched.
			foreach (var group in this.timeline.Groups)
			{
				if (group.Name == groupname)
				{
					foreach (var t in group.Tracks)
					{
						if (t.Name == trackname && t.DataType == typeof(T))
						{
							return (ITrackEvaluator<T>)this.evaluators.Where(te => te.Track == t).First();
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Same search as FindEvaluator without the type check, returning the track itself.
		/// </summary>
		public ITrack FindTrack(string groupname, string trackname)
		{
			foreach (var group in this.timeline.Groups)
			{
				if (group.Name == groupname)
				{
					foreach (var t in group.Tracks)
					{
						if (t.Name == trackname)
						{
							return t;
						}
					}
				}
			}

			return null;
		}
	}
}
