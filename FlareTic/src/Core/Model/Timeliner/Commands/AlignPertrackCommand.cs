/*
 * Aligns a multi-track keyframe selection so that each track's earliest selected keyframe moves to
 * NewTime, keeping the spacing inside each track. Every keyframe's time is captured at
 * construction. Execute shifts from that capture, and Undo writes it back, each followed by
 * invalidating the tracks.
 */
using System.Collections.Generic;
using System.Linq;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class AlignPertrackCommand : IUndoCommand
    {
        /// <summary>
        /// Per-track minimum times in KeyframePerTrack order; Execute pairs them by index, so the
        /// selection must enumerate its tracks in the same order at Execute.
        /// </summary>
        List<float> trackMinTime;
        readonly KeyFrameSelection selection;
        float originalTime;
        float newTime;

        public float NewTime { set { newTime = value; } }
        public float OriginalTime { get { return originalTime; } }

        Dictionary<Keyframe, float> originalTimes = new Dictionary<Keyframe, float>();
        public AlignPertrackCommand(KeyFrameSelection selection)
        {
            this.selection = selection;
            this.trackMinTime = selection.KeyframePerTrack.Select(kfs => kfs.MinimumTime).ToList();
            foreach (Keyframe kf in selection.KeyFrames)
            {
                // Add throws on a duplicate key, so each keyframe may appear only once in the
                // selection.
                originalTimes.Add(kf, kf.Time);
            }
        }

        #region ICommand Membres

        public void Undo()
        {
            foreach (var kp in originalTimes)
            {
                kp.Key.Time = kp.Value;
            }
            selection.InvalidateTracks();
        }

        public void Execute()
        {
            int i =0;
            foreach(var kfs in selection.KeyframePerTrack)
            {
                // Example: track A keys 2 and 5, track B keys 4 and 6, NewTime 10: dt is 8 for A
                // and 6 for B, giving A 10, 13 and B 10, 12.
                float dt = newTime - trackMinTime[i];

                foreach (Keyframe f in kfs.KeyFrames)
                {
                    // Shifts from the stored original times, so running Execute again lands on the
                    // same target.
                    f.Time = originalTimes[f] + dt;
                }
                i++;
            }

            selection.InvalidateTracks();
        }

        #endregion

        #region ICommand Membres

        public bool CanExecute
        {
            get { return true; }
        }

        #endregion
    }
}
