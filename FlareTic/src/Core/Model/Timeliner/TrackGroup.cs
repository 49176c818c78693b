/*
 * Groups timeline tracks that belong to one patch into an ordered list, with a display name read
 * through a delegate and a collapsed flag. Tracks enter only through AddTrack, which appends them,
 * and their order changes only through MoveTrack swapping neighbours; Tracks exposes that same
 * list read-only.
 */
using System;
using System.Collections.Generic;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.Model.Timeliner
{
    public class TrackGroup
    {
        private readonly AbstractPatch patch;
        /// <summary>
        /// Called on every read of Name, so the group name follows whatever the delegate returns at
        /// that moment.
        /// </summary>
        private readonly Func<string> name;
        private bool iscollapsed;

        public AbstractPatch Patch
        {
            get { return patch; }
        }

        private List<ITrack> tracks = new List<ITrack>();

        public TrackGroup(AbstractPatch patch, Func<string> name)
        {
            this.patch = patch;
            this.name = name;
        }

        public IReadOnlyList<ITrack> Tracks
        {
            get { return tracks; }
        }

        public Track<TValue> AddTrack<TValue>(Node node, Func<string> name, string paramname)
        {
            var track = new Track<TValue>(node, paramname, name);
            tracks.Add(track);
            return track;
        }

        public void MoveTrack(ITrack track, bool down)
        {
            int index = tracks.IndexOf(track);
            if (index == -1)
                return;

            // Swaps with one neighbour: with [A,B,C], moving B down gives index 1, target 2 and
            // [A,C,B]; moving C down gives target 3, which fails the range check and leaves the
            // list unchanged.
            int target = down ? index + 1 : index - 1;

            if (target > -1 && target < tracks.Count)
            {
                var swap = tracks[target];
                tracks[target] = tracks[index];
                tracks[index] = swap;
            }
        }

        public string Name
        {
            get { return name(); }
        }

        public bool IsCollapsed
        {
            get { return iscollapsed; }
        }

        public void ToggleCollapse()
        {
            iscollapsed = !iscollapsed;
        }
    }
}
