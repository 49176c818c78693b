using EvveTo.Modules.Modifiers.StreamOut;
using FeralTic.DX11;
using FlareTic.API.DX11;
using FlareTic.Graph.Interface;

namespace FlareTic.DX11.Nodes
{
    /// <summary>
    /// Runs a stream-out modifier on a geometry once a frame and hands on the result. A chain is
    /// made by feeding one node's output geometry into the next node; the modifier runs at the top
    /// of its chain, so it gets no parent modifier.
    /// </summary>
    [SceneGraphNode(Name = "ComputeGeometry", Category = "Geometry", SystemName = "flt.dx11.sg.csg.system")]
    public class ComputeGeometry : ISceneGraphNodeInstance
    {
        private readonly RenderContext context;

        private GenericDataSinkPin<IDxGeometry> geometryIn;
        private GenericDataSinkPin<IModifierObject> modifierIn;
        private GenericDataSourcePin<IDxGeometry> geometryOut;

        public ComputeGeometry(RenderContext context)
        {
            this.context = context;
        }

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            this.geometryIn = container.CreateSink<IDxGeometry>("Geometry");
            this.modifierIn = container.CreateSink<IModifierObject>("Modifier");
            // Not "Geometry": Node.FindPin(name) returns the first pin of that name, so an output
            // sharing the input's name could not be found when links are loaded.
            this.geometryOut = container.CreateSource<IDxGeometry>("Geometry Out");
        }

        /// <summary>
        /// Without a geometry there is nothing to modify (null goes out); without a modifier the
        /// input passes through unchanged.
        /// </summary>
        public void Evaluate()
        {
            var geometry = this.geometryIn.Value;
            var modifier = this.modifierIn.Value;

            if (geometry == null || modifier == null)
            {
                this.geometryOut.Value = geometry;
                return;
            }

            this.geometryOut.Value = modifier.Modify(this.context, geometry, null);
        }

        public void Dispose()
        {
        }
    }
}
