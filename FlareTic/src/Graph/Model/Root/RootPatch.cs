/*
 * Top-level patch with a fixed id that registers every node with two evaluators. The evaluator
 * does normal evaluation, while the preprocessor walks the same graph only to collect patch nodes
 * into patchnodes. AutomatonPatch calls PreProcess before its own evaluation and reads patchnodes
 * afterwards. CreateProxy only forwards requests to ProxyNodeRequested subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Model;
using FlareTic.API.Graph;
using FlareTic.Core.Engine.Patch.Evaluation;
using FlareTic.API.Engine.Algorithm;
using FlareTic.Core.Engine.Algorithm;
using FlareTic.Core.Engine.Layout;
using FlareTic.Graph.Interface;
using FlareTic.API;
using FlareTic.Graph.Model.Root;
using FlareTic.Graph.Model.Automaton;
using FlareTic.API.Engine.Patch.Parsing;

namespace FlareTic.Graph.Model.Root
{
    public class RootPatch : AbstractPatch
    {
        /// <summary>
        /// Root dedicated evaluator.
        /// </summary>
        private SimplePatchEvaluator<RootNodeContainer> evaluator;

        /// <summary>
        /// Root dedicated preprocess evaluator.
        /// </summary>
        private SimplePatchEvaluator<RootNodeContainer> preprocessor;

        /// <summary>
        /// RootPatch's absolute ID.
        /// </summary>
        public static readonly Guid RootPatchId = new Guid("ADAA881B-A806-4961-A963-11141FD59845");

        public override bool AllowAutomaton
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// List of all patch nodes belonging to this patch.
        /// </summary>
        public List<Node> patchnodes = new List<Node>();

        public RootPatch()
            : base()
        {
            this.Id = RootPatchId;

            // Both evaluators share the reset step and the pending test; only the per-node
            // evaluation step differs.
            this.evaluator = new SimplePatchEvaluator<RootNodeContainer>
            (
                n => n.Reset(),
                n => n.Evaluate(),
                n => !n.Evaluated
            );

            this.preprocessor = new SimplePatchEvaluator<RootNodeContainer>
            (
                n => n.Reset(),
                n => ApplyPreprocess(n),
                n => !n.Evaluated
            );
        }

        public override void Evaluate()
        {
            if (watchedNode != null)
                this.evaluator.watchednode = (RootNodeContainer)watchedNode.NodeContainer;
            else
                this.evaluator.watchednode = null;

            this.evaluator.Evaluate();
        }

        public void PreProcess()
        {
            // Clearing first lets patch nodes removed since the last pass drop out of the list.
            this.patchnodes.Clear();
            this.preprocessor.Evaluate();
        }

        /// <summary>
        /// Collects a node only when it is a patch; the node itself is never evaluated in this
        /// pass.
        /// </summary>
        private void ApplyPreprocess(RootNodeContainer n)
        {
            if (((Node)n.Node).IsPatch)
            {
                if (!patchnodes.Contains<INode>(n.Node))
                {
                    patchnodes.Add((Node)n.Node);
                }
            }
        }

        protected override void OnNodeRemoved(Node node)
        {
            // A removed node has to leave both evaluators, since CreateNode registers it with
            // each.
            this.evaluator.UnregisterNode(node);
            this.preprocessor.UnregisterNode(node);
        }

        protected override void CreateNode(Node node, INodeMetadata metadata)
        {
            RootNodeContainer nodeContainer = new RootNodeContainer();
            nodeContainer.SetTitle(metadata.Name);
            nodeContainer.Initialize(node, this.Context, metadata);

            node.Initialize(nodeContainer, nodeContainer.Instance, this, metadata);

            // A patch node's inner patch is initialized before the container is registered for
            // evaluation.
            if(node.IsPatch)
                node.AsPatch.Initialize();

            // Both evaluators get the same must-evaluate flag, so they start from the same set of
            // nodes.
            this.evaluator.RegisterNode(nodeContainer, nodeContainer.MustEvaluate());
            this.preprocessor.RegisterNode(nodeContainer, nodeContainer.MustEvaluate());
        }

        public event NodeEventDelegate ProxyNodeRequested;

        public void CreateProxy(Node node)
        {
            // With no subscribers, the request is dropped.
            if(this.ProxyNodeRequested != null)
            {
                this.ProxyNodeRequested(node);
            }
        }
    }
}
