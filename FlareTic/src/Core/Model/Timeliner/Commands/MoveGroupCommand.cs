/*
 * Moves every keyframe of a track range by delegating to a MoveSelectionCommand built over the
 * range's keyframes on the given track. After each move or undo, it invalidates the range's data.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class MoveGroupCommand : IUndoCommand
    {
        readonly TrackRange group;
        readonly MoveSelectionCommand innerCommand;

        public float NewTime
        {
            set
            {
                // Forwarded to the inner command; set it before Execute, since the shift is
                // NewTime minus the original time.
                innerCommand.NewTime = value;
            }
        }

        public float OriginalTime { get { return innerCommand.OriginalTime; } }

        public MoveGroupCommand(ITrack track, TrackRange group, float originalTime)
        {
            this.group = group;
            // originalTime is the reference time for the move; the inner command shifts every
            // keyframe by NewTime minus it.
            KeyFrameSelection kfs = new KeyFrameSelection(new KeyframeTrackSelection(track, group.Keyframes));
            innerCommand = new MoveSelectionCommand(kfs, originalTime);
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            innerCommand.Undo();
            group.InvalidateData();
        }

        public void Execute()
        {
            innerCommand.Execute();
            group.InvalidateData();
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
