/*
 * Each evaluation builds a Vector3 from three float inputs and writes it to one output.
 */
using FlareTic.Graph.Interface;
using SharpDX;

namespace FlareTic.Nodes.Automaton
{
    /// <summary>
    /// Joins three floats into a Vector3.
    /// </summary>
    [AutomatonNode(Name = "Vector3", Category = "Vector", SystemName = "flt.automaton.vector3")]
    public class Vector3Node : IAutomatonNodeInstance
    {
        private GenericDataSinkPin<float> x;
        private GenericDataSinkPin<float> y;
        private GenericDataSinkPin<float> z;
        private GenericDataSourcePin<Vector3> output;

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            // Each input gives 0 while unlinked. With only X linked to 2, the output is (2, 0, 0).
            this.x = container.CreateSink<float>("X", 0.0f);
            this.y = container.CreateSink<float>("Y", 0.0f);
            this.z = container.CreateSink<float>("Z", 0.0f);
            this.output = container.CreateSource<Vector3>("Output");
        }

        public void Evaluate()
        {
            // A new vector is built every evaluation from the inputs' current values, which may
            // pass through a converter when linked to a different type.
            this.output.Value = new Vector3(this.x.Value, this.y.Value, this.z.Value);
        }

        public void Dispose()
        {
        }
    }
}
