/*
 * Pastes copies of a keyframe selection back into each source track, shifted so that the
 * selection's earliest keyframe lands at the target time. The first Execute builds the copies and
 * records them per track. Later Executes re-add those same copies, and Undo removes them.
 */
using System.Collections.Generic;
using System.Linq;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    /// <summary>
    /// Command to paste keyselections from the SelectionManager.
    /// It will paste the KeyFrames at the target "time"
    /// </summary>
    public class PasteSelectionCommand : IUndoCommand
    {
        readonly KeyFrameSelection kfs;
        readonly float time;
        /// <summary>
        /// True makes the copies through CloneAlias, false through Clone.
        /// </summary>
        readonly bool asAlias;

        /// <summary>
        /// Null until the first Execute; it then holds the pasted copies grouped by track for undo
        /// and redo.
        /// </summary>
        KeyFrameSelection addedSelection;
        public PasteSelectionCommand(KeyFrameSelection kfs, float time, bool asAlias)
        {
            this.kfs = kfs;
            this.time = time;
            this.asAlias = asAlias;
        }

        #region IUndoCommand membres

        public void Undo()
        {
            foreach (var kfts in addedSelection.KeyframePerTrack)
            {
                foreach (Keyframe kf in kfts.KeyFrames)
                {
                    kfts.Track.RemoveKeyFrame(kf);
                }
            }
        }

        public void Execute()
        {
            if (addedSelection != null)
            {
                // Redo path: adds back the exact copies from the first Execute rather than cloning
                // again.
                foreach (KeyframeTrackSelection kfts in addedSelection.KeyframePerTrack)
                {
                    foreach (Keyframe kf in kfts.KeyFrames)
                    {
                        kfts.Track.AddKeyFrame(kf);
                    }
                }
            }

            else
            {
                // Example: source keyframes at 2 and 5 with a minimum of 2, pasted at 10: offsets
                // 0 and 3 give times 10 and 13.
                float mintime = kfs.MinimumTime;
                List<KeyframeTrackSelection> newTrackSelections = new List<KeyframeTrackSelection>();
                foreach (var kfts in kfs.KeyframePerTrack)
                {
                    List<Keyframe> newkfs = new List<Keyframe>();
                    foreach (Keyframe kf in kfts.KeyFrames)
                    {
                        Keyframe newkf;
                        if (asAlias)
                        {
                            newkf = kf.CloneAlias();
                        }
                        else
                        {
                            newkf = kf.Clone();
                        }
                        float ntime = newkf.Time - mintime;
                        ntime += time;
                        // The time is set on the copy before it is added to the track.
                        newkf.Time = ntime;
                        kfts.Track.AddKeyFrame(newkf);

                        newkfs.Add(newkf);
                    }
                    // The copies go onto the same track as their source keyframes.
                    newTrackSelections.Add(new KeyframeTrackSelection(kfts.Track, newkfs));
                }

                addedSelection = new KeyFrameSelection(newTrackSelections);
            }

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
