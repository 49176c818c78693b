/*
 * Undoable reorder of a track group within a timeline through one MoveGroup call. Undo calls
 * MoveGroup on the same group with the direction flipped, so a move and its flipped move must
 * cancel out.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class MoveTrackGroupCommand : IUndoCommand
    {
        readonly Timeline timeline;
        readonly TrackGroup group;
        readonly bool down;
        public MoveTrackGroupCommand(Timeline timeline, TrackGroup group, bool down)
        {
            this.timeline = timeline;
            this.down = down;
            this.group = group;
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            timeline.MoveGroup(group, !down);
        }

        public void Execute()
        {
            timeline.MoveGroup(group, down);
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
