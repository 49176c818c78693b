/*
 * Undoable command that places a ruler at a given time on a timeline. The first Execute creates it
 * through AddRuler(time) and keeps it, so redo re-adds the same ruler and Undo removes it.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class AddRulerCommand : IUndoCommand
    {
        readonly Timeline timeline;
        readonly float time;
        Ruler ruler;

        public AddRulerCommand(Timeline timeline, float time)
        {
            this.timeline = timeline;
            this.time = time;
        }

        public void Undo()
        {
            timeline.RemoveRuler(ruler);
        }

        public void Execute()
        {
            if (ruler != null)
            {
                timeline.AddRuler(ruler); 
            }
            else
            {
                ruler = timeline.AddRuler(time); 
            }
        }

        public bool CanExecute
        {
            get { return true; }
        }
    }
}
