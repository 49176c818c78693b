/*
 * Undoable move of a single keyframe. Its time is captured at construction, Execute applies
 * NewTime and Undo restores the captured time, each followed by invalidating the track.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class MoveKeyFrameCommand : IUndoCommand
    {
        readonly ITrack track;
        readonly float originalTime;
        readonly Keyframe keyFrame;

        /// <summary>
        /// Stays 0 until NewTime is set, so set it before Execute.
        /// </summary>
        float newTime;

        public float NewTime { set { newTime = value; } }

        public MoveKeyFrameCommand(ITrack track, Keyframe keyFrame)
        {
            this.track = track;
            this.keyFrame = keyFrame;
            originalTime = keyFrame.Time;
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            keyFrame.Time = originalTime;
            track.Invalidate();
        }

        public void Execute()
        {
            keyFrame.Time = newTime;
            track.Invalidate();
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
