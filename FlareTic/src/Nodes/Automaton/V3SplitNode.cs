/*
 * Each evaluation reads the Vector3 on its one input and writes its components to three float
 * outputs.
 */
using FlareTic.Graph.Interface;
using SharpDX;

namespace FlareTic.Nodes.Automaton
{
    /// <summary>
    /// Splits a Vector3 into its three components.
    /// </summary>
    [AutomatonNode(Name = "Vector3 (Split)", Category = "Vector", SystemName = "flt.automaton.3dsplit")]
    public class V3SplitNode : IAutomatonNodeInstance
    {
        private GenericDataSinkPin<Vector3> input;
        private GenericDataSourcePin<float> x;
        private GenericDataSourcePin<float> y;
        private GenericDataSourcePin<float> z;

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            // Unlinked, the input gives Vector3.Zero, so X, Y and Z are all 0.
            this.input = container.CreateSink<Vector3>("Input", Vector3.Zero);
            this.x = container.CreateSource<float>("X");
            this.y = container.CreateSource<float>("Y");
            this.z = container.CreateSource<float>("Z");
        }

        public void Evaluate()
        {
            // Reading the input once takes all three components from one provider read. An input
            // of (1, 2, 3) gives X=1, Y=2, Z=3.
            Vector3 v = this.input.Value;
            this.x.Value = v.X;
            this.y.Value = v.Y;
            this.z.Value = v.Z;
        }

        public void Dispose()
        {
        }
    }
}
