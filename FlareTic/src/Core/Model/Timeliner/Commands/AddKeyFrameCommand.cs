/*
 * Undoable command for adding one keyframe to a track. The first Execute obtains the keyframe from
 * the supplied factory, later Executes add that same object to the track, and Undo removes it.
 */
using System;
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class AddKeyFrameCommand : IUndoCommand
    {
        readonly ITrack track;
        readonly Func<Keyframe> createFunc;
        /// <summary>
        /// Null until the first Execute. After that it identifies the keyframe for every undo and
        /// redo.
        /// </summary>
        Keyframe keyFrame;

        public AddKeyFrameCommand(ITrack track, Func<Keyframe> createFunc)
        {
            this.track = track;
            this.createFunc = createFunc;
        }

        #region IUndoCommand Membres

        public void Undo()
        {
            track.RemoveKeyFrame(keyFrame);
        }

        public void Execute()
        {
            if (keyFrame != null)
            {
                track.AddKeyFrame(keyFrame);
            }
            else
            {
                keyFrame = createFunc.Invoke();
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
