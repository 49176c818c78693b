/*
 * Undoable removal of one keyframe. Execute removes it from its track and then runs the supplied
 * flush action. Undo re-adds the same keyframe object and does not run the flush action.
 */
using System;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class RemoveKeyFrameCommand : IUndoCommand
    {
        readonly ITrack track;
        readonly Keyframe keyFrame;
        readonly Action flushAction;
        public RemoveKeyFrameCommand(ITrack track, Keyframe kf, Action flushAction)
        {
            this.track = track;
            this.keyFrame = kf;
            this.flushAction = flushAction;
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            track.AddKeyFrame(keyFrame);
        }

        public void Execute()
        {
            track.RemoveKeyFrame(keyFrame);
            // flushAction must not be null; it runs only after the removal.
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
