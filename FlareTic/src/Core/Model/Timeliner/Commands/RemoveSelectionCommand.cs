/*
 * Undoable removal of every keyframe in a multi-track selection. Execute removes each keyframe
 * from its own track and runs the flush action once afterwards. Undo adds the same keyframe
 * objects back to their tracks without running it.
 */
using System;
using System.Linq;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    /// <summary>
    /// A command to remove keyselections from SeletionManager
    /// </summary>
    public class RemoveSelectionCommand : IUndoCommand
    {
        /// <summary>
        /// Held for the command's lifetime: Undo re-adds whatever keyframes this selection holds
        /// when it runs, so these are the removed ones only if the selection is unchanged in
        /// between.
        /// </summary>
        readonly KeyFrameSelection kfs;
        readonly Action flushAction;

        public RemoveSelectionCommand(KeyFrameSelection kfs, Action flushAction)
        {
            this.kfs = kfs;
            this.flushAction = flushAction;
        }
        #region IUndoCommand Membres

        public void Undo()
        {
            foreach (KeyframeTrackSelection kfts in kfs.KeyframePerTrack)
            {
                foreach (Keyframe kf in kfts.KeyFrames)
                {
                    kfts.Track.AddKeyFrame(kf);
                }
            }
        }

        public void Execute()
        {
            foreach (KeyframeTrackSelection kfts in kfs.KeyframePerTrack)
            {
                foreach (Keyframe kf in kfts.KeyFrames)
                {
                    kfts.Track.RemoveKeyFrame(kf);
                }
            }

            // Runs once, after all tracks have had their keyframes removed.
            flushAction.Invoke();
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
