/*
 * Undoable command that groups a track's selected keyframes into a TrackRange. The first Execute
 * builds the range from the selection and adds it, later Executes re-add the same range, and Undo
 * removes it.
 */
using System.Collections.Generic;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class CreateTrackGroupCommand : IUndoCommand
    {
        readonly KeyframeTrackSelection selection;
        readonly ITrack track;

        TrackRange range;

        public CreateTrackGroupCommand(KeyframeTrackSelection selection)
        {
            this.selection = selection;
            // The track is read once here, so undo and redo act on this track.
            this.track = selection.Track;
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            track.RemoveRange(range);
        }

        public void Execute()
        {
            if (range != null)
            {
                track.AddRange(range);
            }
            else
            {
                range = new TrackRange(selection.KeyFrames);
                track.AddRange(range);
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
