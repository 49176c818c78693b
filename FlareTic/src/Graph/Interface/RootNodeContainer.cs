using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Model;

namespace FlareTic.Graph.Interface
{
    public interface IRootNodeContainer : INodeContainer<IRootPatchPinFactory>
    {
    }

    /// <summary>
    /// Holds a root patch node: its pins, its parameters and the instance the node builder made.
    /// </summary>
    public class RootNodeContainer : AbstractNodeContainer<IRootPatchPinFactory>, IRootNodeContainer
    {
        private bool alwaysrun;

        public bool Evaluated { get; private set; }

        public void Reset()
        {
            this.Evaluated = false;
        }

        public void Evaluate()
        {
            this.Evaluated = true;
            var root = this.instance as IRootNodeInstance;
            if (root != null) root.Evaluate();
        }

        /// <summary>
        /// Nodes marked AlwaysRun are evaluated every frame; the others only when a node downstream needs them.
        /// </summary>
        public bool MustEvaluate()
        {
            return alwaysrun;
        }

        protected override IRootPatchPinFactory CreatePinFactory(Node node)
        {
            var factory = new RootPatchPinFactory();
            factory.SetNode(node);
            return factory;
        }

        protected override INodeInstance CreateNodeInstance(INodeMetadata metadata)
        {
            var rootmeta = metadata as RootNodeMetadata;
            this.alwaysrun = rootmeta != null && rootmeta.AlwaysRun;

            var created = metadata.NodeBuilder.CreateNode(metadata, this);
            var root = created as INodeInstance<IRootNodeContainer>;
            if (root != null) root.AssignContainer(this);
            return created;
        }
    }
}
