/*
 * Keeps the scene-graph nodes of one patch and evaluates them through a SimplePatchEvaluator.
 * CreateNode wraps each new node in a SceneGraphNodeContainer and registers it with the evaluator;
 * OnNodeRemoved unregisters it.
 */
using FlareTic.API.Graph;
using FlareTic.Core.Engine.Patch.Evaluation;
using FlareTic.Core.Model.Graph;
using FlareTic.DX11.SceneGraph;

namespace FlareTic.Graph.Model.DX11
{
    /// <summary>
    /// The patch inside a scene-graph node. Every node is evaluated once a frame, upstream first.
    /// </summary>
    public class SceneGraphPatch : AbstractPatch
    {
        private SimplePatchEvaluator<SceneGraphNodeContainer> evaluator;

        public SceneGraphPatch()
            : base()
        {
            // The evaluator gets a reset step, an evaluate step and a test that reads Evaluated,
            // so a container counts as pending until Evaluate runs after its Reset.
            this.evaluator = new SimplePatchEvaluator<SceneGraphNodeContainer>
            (
                n => n.Reset(),
                n => n.Evaluate(),
                n => !n.Evaluated
            );
        }

        public override void Evaluate()
        {
            this.evaluator.Evaluate();
        }

        protected override void OnNodeRemoved(Node node)
        {
            this.evaluator.UnregisterNode(node);
        }

        protected override void CreateNode(Node node, INodeMetadata metadata)
        {
            var nodeContainer = new SceneGraphNodeContainer();
            nodeContainer.SetTitle(metadata.Name);
            nodeContainer.Initialize(node, this.Context, metadata);

            // This call takes nodeContainer.Instance, so the container must be initialized first.
            node.Initialize(nodeContainer, nodeContainer.Instance, this, metadata);

            this.evaluator.RegisterNode(nodeContainer, true);
        }
    }
}
