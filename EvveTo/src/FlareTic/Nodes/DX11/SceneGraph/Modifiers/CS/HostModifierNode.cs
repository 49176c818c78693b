using EvveTo.Modules.Modifiers.StreamOut;
using EvveTo.Modules.SubShaders;
using FeralTic.DX11;
using FlareTic.API.DX11;
using FlareTic.Core.DX11.Utils;
using FlareTic.Graph.Interface;

namespace FlareTic.Nodes.DX11.SceneGraph.Modifiers.CS
{
    /// <summary>
    /// Drives a stream-out host modifier: its properties become the node's parameters, the
    /// sub-shaders on the input pins fill its slots, and the modifier goes out on "Modifier" for a
    /// ComputeGeometry node to run. The modifier itself recompiles on its next Modify when a slot
    /// changes or a sub-shader raises WantRecompile.
    /// </summary>
    public abstract class HostModifierNode<T> : ISceneGraphNodeInstance where T : StreamOutModifierProperties
    {
        private readonly RenderDevice device;
        private readonly AbstractStreamOutHostModifier<T> modifier;
        private readonly bool hasDirection;

        private GenericDataSinkPin<ISubShader> displacerIn;
        private GenericDataSinkPin<ISubShader> directionIn;
        private GenericDataSinkPin<ISubShader> operatorIn;
        private GenericDataSourcePin<IModifierObject> modifierOut;

        /// <summary>
        /// hasDirection: the host shader has a direction slot (the modifier's AllowDirection).
        /// </summary>
        protected HostModifierNode(RenderDevice device, AbstractStreamOutHostModifier<T> modifier, bool hasDirection)
        {
            this.device = device;
            this.modifier = modifier;
            this.hasDirection = hasDirection;
        }

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            this.modifier.Initialize(this.device, ShaderManager.Instance);
            container.RegisterProperties(this.modifier.Properties);

            this.displacerIn = container.CreateSink<ISubShader>("Displacer");
            if (this.hasDirection)
            {
                this.directionIn = container.CreateSink<ISubShader>("Direction");
            }
            this.operatorIn = container.CreateSink<ISubShader>("Operator");

            this.modifierOut = container.CreateSource<IModifierObject>("Modifier");
            this.modifierOut.Value = this.modifier;
        }

        /// <summary>
        /// Assigning the sub-shader a slot already holds does nothing, so this runs every frame.
        /// </summary>
        public void Evaluate()
        {
            this.modifier.AssignDisplacer(this.displacerIn.Value);
            if (this.directionIn != null)
            {
                this.modifier.AssignDirection(this.directionIn.Value);
            }
            this.modifier.AssignOperator(this.operatorIn.Value);
        }

        public void Dispose()
        {
            this.modifier.Dispose();
        }
    }
}
