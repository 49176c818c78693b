using FlareTic.API;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Core.Model.Timeliner.Evaluators;
using FlareTic.Graph.Interface;
using SharpDX;

namespace FlareTic.Nodes.Automaton.Time
{
    /// <summary>
    /// Reads a Vector3 track, named by its group and track names, at the player's current time.
    /// While no such track exists the output keeps its last value.
    /// </summary>
    [AutomatonNode(Name = "GetTrackSpline", Category = "Timeline", SystemName = "flt.automaton.splinetrack")]
    public class TimelineGetTrackSplineNode : IAutomatonNodeInstance
    {
        private readonly TimelineManager timeline;
        private INodeParameter<string> group;
        private INodeParameter<string> track;
        private GenericDataSourcePin<Vector3> output;

        public TimelineGetTrackSplineNode(TimelineManager timeline)
        {
            this.timeline = timeline;
        }

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.group = container.CreateParameter<string>("Group", "");
            this.track = container.CreateParameter<string>("Track", "");
            this.output = container.CreateSource<Vector3>("Output");
            this.output.Value = Vector3.Zero;
        }

        public void Evaluate()
        {
            // Looked up every frame: the track may be added or renamed at any time.
            ITrackEvaluator<Vector3> evaluator = this.timeline.FindEvaluator<Vector3>(this.group.Value, this.track.Value);
            if (evaluator != null)
            {
                this.output.Value = evaluator.GetValue((float)this.timeline.Player.CurrentTime.TotalSeconds);
            }
        }

        public void Dispose()
        {
        }
    }
}
