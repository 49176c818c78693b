/*
 * Shifts all keyframes of a selection by the distance between a caller-given reference time and
 * NewTime. Each keyframe's time is captured at construction, so Execute can run repeatedly as
 * NewTime changes without the shifts adding up. Undo restores the captured times, and both
 * invalidate the selection's tracks.
 */
using System.Collections.Generic;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class MoveSelectionCommand : IUndoCommand
    {
        readonly KeyFrameSelection selection;
        float originalTime;
        float newTime;

        public float NewTime { set { newTime = value; } }
        public float OriginalTime { get { return originalTime; } }

        Dictionary<Keyframe, float> originalTimes = new Dictionary<Keyframe, float>();
        public MoveSelectionCommand(KeyFrameSelection selection, float originalTime)
        {
            this.selection = selection;

            this.originalTime = originalTime;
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
            // Example: reference time 3, NewTime 5, keyframes at 1 and 4: dt is 2, so they move to
            // 3 and 6.
            float dt = newTime - originalTime;

            foreach (var kp in originalTimes)
            {
                kp.Key.Time = kp.Value + dt;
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
