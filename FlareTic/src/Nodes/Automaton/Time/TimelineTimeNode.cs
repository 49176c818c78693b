/*
 * Each evaluation copies the timeline player's time and play state onto two outputs. It keeps no
 * state besides the TimelineManager given to the constructor.
 */
using FlareTic.Core.Model.Timeliner;
using FlareTic.Graph.Interface;

namespace FlareTic.Nodes.Automaton.Time
{
    /// <summary>
    /// Gives the timeline player's current time in seconds and whether it is playing.
    /// </summary>
    [AutomatonNode(Name = "TimelineTime", Category = "Timeline", SystemName = "flt.automaton.timelinetime")]
    public class TimelineTimeNode : IAutomatonNodeInstance
    {
        private readonly TimelineManager timeline;
        private GenericDataSourcePin<float> time;
        private GenericDataSourcePin<bool> playing;

        public TimelineTimeNode(TimelineManager timeline)
        {
            this.timeline = timeline;
        }

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            // The pins must exist before Evaluate writes to them.
            this.time = container.CreateSource<float>("Time");
            this.playing = container.CreateSource<bool>("Is Playing");
        }

        public void Evaluate()
        {
            // TotalSeconds is a double and is narrowed to float. A CurrentTime of 1 min 30.5 s
            // gives 90.5f.
            this.time.Value = (float)this.timeline.Player.CurrentTime.TotalSeconds;
            this.playing.Value = this.timeline.Player.IsPlaying;
        }

        public void Dispose()
        {
        }
    }
}
