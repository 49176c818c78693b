using FlareTic.API;
using FlareTic.Graph.Interface;

namespace FlareTic.Nodes.Automaton
{
    /// <summary>
    /// Holds a float in its "Value" parameter (the one a timeline track writes) and hands it on
    /// its output every evaluation.
    /// </summary>
    [AutomatonNode(Name = "Value", Category = "Value", SystemName = "flt.automaton.value")]
    public class ValueNode : IAutomatonNodeInstance
    {
        private INodeParameter<float> value;
        private GenericDataSourcePin<float> output;

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.value = container.CreateParameter<float>("Value", 0.0f);
            this.output = container.CreateSource<float>("Output");
        }

        public void Evaluate()
        {
            this.output.Value = this.value.Value;
        }

        public void Dispose()
        {
        }
    }
}
