/*
 * Undoable reorder of a track inside its group through one MoveTrack call. Undo calls MoveTrack on
 * the same track with the direction flipped, so a move and its flipped move must cancel out.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class MoveTrackCommand : IUndoCommand
    {
        readonly TrackGroup group;
        readonly ITrack track;
        readonly bool down;
        public MoveTrackCommand(TrackGroup group, ITrack track, bool down)
        {
            this.track = track;
            this.down = down;
            this.group = group;
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            group.MoveTrack(track, !down);

        }

        public void Execute()
        {
            group.MoveTrack(track, down);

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
