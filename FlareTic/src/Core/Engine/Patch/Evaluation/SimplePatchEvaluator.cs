/*
 * Evaluates a patch by pulling values from downstream to upstream. Each call to Evaluate first
 * resets every registered container, then processes each container flagged for evaluation, and
 * finally the watched node. Processing a container first recursively processes the upstream node
 * of each connected data input, found through the node-to-container dictionary, and then calls the
 * evaluate callback. Lazy node instances get two passes: their non-lazy inputs are pulled before
 * PreEvaluate, and the inputs they report as needing sync are pulled after it. ProcessNode keeps
 * no visited set, so only what needEvaluate returns stops a node from being processed again in the
 * same pass.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph;
using System;
using System.Collections.Generic;
using System.Linq;


namespace FlareTic.Core.Engine.Patch.Evaluation
{
	public class SimplePatchEvaluator<T> where T: INodeContainer
	{
		private Action<T> resetFunction;
        private Action<T> evaluateFunction;
        private Func<T, bool> needevaluateFunction;

        /// <summary>
        /// Processed after the flagged containers even if it was registered without mustevaluate;
        /// null skips it.
        /// </summary>
        public T watchednode; 

        private List<T> toeval = new List<T>();
		private List<T> containers = new List<T>();

        private Dictionary<INode, T> nodedic = new Dictionary<INode, T>();
        
        public SimplePatchEvaluator(Action<T> resetFunction, Action<T> evaluateFunction, Func<T, bool> needEvaluate)
		{
			this.resetFunction = resetFunction;
			this.evaluateFunction = evaluateFunction;
            this.needevaluateFunction = needEvaluate;
		}

		public void Evaluate()
		{
			// Resets run for all containers before any processing, so that needEvaluate sees fresh
			// state for this pass.
			foreach (var c in containers)
			{
				resetFunction(c);
			}

			foreach (var node in toeval)
			{
                ProcessNode(node);
            }

            

            if (watchednode!=null)
			{
                ProcessNode(watchednode);
            }
		}

        private void ProcessNode(T node)
		{
            if (!needevaluateFunction(node))
            {
                //prevent ongoing updates
            }
            else
            {
                //Prepare phase
                var fn = (Core.Model.Graph.Node)node.Node;

                // Lazy instances decide for themselves which inputs must be ready before
                // PreEvaluate and which can be pulled afterwards.
                if (fn.NodeInstance is ILazyNodeInstance)
                {
                    var lz = (ILazyNodeInstance)fn.NodeInstance;

                    //LAZY PREHEAT 'eval on demand'

                    foreach (var p in node.Node.Pins)
                    { 
                        var fpin = (Core.Model.Graph.Pin)p;
                        if (fpin.Direction == ePinDirection.Input
                            && fpin.PinType == ePinType.Data
                            && fpin.IsConnected
                            && !lz.IsLazy(fpin.RawInstance))
                        {
                            // Only the first connected pin is followed as the upstream source of
                            // an input.
                            var connectedpin = fpin.ConnectedPins.First();

                            var tfn = (Core.Model.Graph.Node)connectedpin.ParentNode;

                            // Throws KeyNotFoundException if the upstream node was never
                            // registered or has already been unregistered.
                            var tc = nodedic[tfn];

                            ProcessNode(tc);
                        }
                    }

                    lz.PreEvaluate();

                    //delayed evaluate
                    foreach (var p in node.Node.Pins)
                    {
                        var fpin = (Core.Model.Graph.Pin)p;
                        // These inputs are pulled only after PreEvaluate has run, so the instance
                        // can report which of them it still needs.
                        if (fpin.Direction == ePinDirection.Input
                            && fpin.PinType == ePinType.Data
                            && fpin.IsConnected
                            && lz.NeedSync(fpin.RawInstance))
                        {
                            var connectedpin = fpin.ConnectedPins.First();

                            var tfn = (Core.Model.Graph.Node)connectedpin.ParentNode;

                            var tc = nodedic[tfn];

                            ProcessNode(tc);
                        }
                    }


                }
                else
                {
                    foreach (var p in node.Node.Pins)
                    {
                        var fpin = (Core.Model.Graph.Pin)p;
                        if (fpin.Direction == ePinDirection.Input && fpin.IsConnected && fpin.PinType == ePinType.Data)
                        {
                            var connectedpin = fpin.ConnectedPins.First();

                            var tfn = (Core.Model.Graph.Node)connectedpin.ParentNode;

                            var tc = nodedic[tfn];

                            ProcessNode(tc);
                        }
                    }
				}

				// Runs only after every upstream node that was pulled above has been processed.
				evaluateFunction(node);
			}
		}

		public void RegisterNode(T container, bool mustevaluate)
		{
			containers.Add(container);
            // Dictionary.Add throws if this node is already registered, so each node needs its own
            // container and one registration.
            nodedic.Add(container.Node, container);
			if (mustevaluate) toeval.Add(container);
		}

        public void UnregisterNode(T container)
        {
            containers.Remove(container);
            toeval.Remove(container);
            nodedic.Remove(container.Node);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException if the node is not registered.
        /// </summary>
        public void UnregisterNode(Core.Model.Graph.Node node)
        {
            var container = nodedic[node];
            containers.Remove(container);
            toeval.Remove(container);
            nodedic.Remove(container.Node);
        }
	}
}
