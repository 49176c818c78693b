/*
 * Undoable move of a timeline ruler. The ruler's time is captured at construction, Execute writes
 * NewTime and Undo writes back the captured time. Both then call InvalidateRuler on the timeline.
 */
using FlareTic.Graph.Actions;

namespace FlareTic.Core.Model.Timeliner.Commands
{
    public class MoveRulerCommand : IUndoCommand
    {
        readonly Timeline timeline;
        readonly float originalTime;
        readonly Ruler ruler;
        float newTime;

        public float NewTime { set { newTime = value; } }

        public MoveRulerCommand(Timeline timeline, Ruler ruler)
        {
            this.ruler = ruler;
            this.timeline = timeline;
            originalTime = ruler.Time;
        }

        public void Undo()
        {
            ruler.Time = originalTime;
            timeline.InvalidateRuler();
        }

        public void Execute()
        {
            ruler.Time = newTime;
            timeline.InvalidateRuler();
        }

        public bool CanExecute
        {
            get { return true; }
        }
    }
}
