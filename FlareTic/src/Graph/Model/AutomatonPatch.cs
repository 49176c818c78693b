/*
 * Hosts a patch of automaton nodes that drives parts of a project's root patch. For each exposed
 * parameter it builds an outlet node, and for each exposed node it builds a proxy node. Every
 * container it creates is registered with its own SimplePatchEvaluator and tracked in outletnodes
 * or proxies. Exposures read from file are matched to existing outlets or proxies by node id, and
 * for outlets also by parameter name. Unmatched ones wait in pendingdef or pendingnodedef until
 * the matching instance raises Loaded. Evaluate runs the root patch's preprocess pass first unless
 * the patch is local, then evaluates its own nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Engine.Patch.Evaluation;
using FlareTic.Core.Engine.Algorithm;
using FlareTic.Core.Engine.Layout;
using FlareTic.Core.NodeListers;
using FlareTic.Core;
using FlareTic.Core.Interfaces;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model.Automaton;
using FlareTic.API;
using FlareTic.API.Engine.Algorithm;
using FlareTic.API.Graph;

namespace FlareTic.Graph.Model
{
    public class AutomatonPatch : AbstractPatch
    {
        /// <summary>
        /// Automaton dedicated evaluator.
        /// </summary>
        private SimplePatchEvaluator<AutomatonNodeContainer> evaluator;

        /// <summary>
        /// One entry per outlet node, whether built by ExposeParameter or by CreateNode during
        /// loading; ChangedParameters, UnExposeParameter and the from-file lookup in
        /// ExposeParameter all walk this list.
        /// </summary>
        private List<OutletData> outletnodes = new List<OutletData>();
        /// <summary>
        /// One entry per proxy node, looked up by the exposed node's id in IsConnected and
        /// ExposeNode and by reference in IsExposed; OnNodeRemoved drops the entry of a removed
        /// proxy.
        /// </summary>
        private List<OutletNodeData> proxies = new List<OutletNodeData>();

        /// <summary>
        /// Backing delegate for NodeControlSurfaceAdd, swapped as a whole by the event accessors
        /// rather than changed in place.
        /// </summary>
        private NodeDelegate nodeControlSurfaceAdd;

        /// <summary>
        /// Supplies the proxy and outlet metadata, by system name, when ExposeNode and
        /// ExposeParameter build nodes.
        /// </summary>
        private IGlobalNodeLister nodeLister;

        /// <summary>
        /// Parameter exposures read from file before any matching outlet exists; Instance_Loaded
        /// consumes them once the outlet has loaded.
        /// </summary>
        private List<OutletDef> pendingdef = new List<OutletDef>();
        /// <summary>
        /// Node exposures read from file before any matching proxy exists; NodeInstance_Loaded
        /// consumes them.
        /// </summary>
        private List<OutletNodeDef> pendingnodedef = new List<OutletNodeDef>();
        /// <summary>
        /// Parent patches of exposed nodes and parameters; the Contains checks before each Add keep
        /// every patch in the list once.
        /// </summary>
        private List<IInternalPatch> patches = new List<IInternalPatch>();

        private Project project;

        public override bool ShowPinNames
        {
            get
            {
                // Pin names are shown only when the patch is local.
                return this.IsLocal;
            }
        }

        public override bool AllowAutomaton
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Subscribing and unsubscribing use a compare-and-swap loop, so two threads changing the
        /// handler list at once cannot overwrite each other's change.
        /// </summary>
        public event NodeDelegate NodeControlSurfaceAdd
        {
            add
            {
                NodeDelegate expected;
                NodeDelegate current = this.nodeControlSurfaceAdd;
                // CompareExchange returns the delegate it found; if that is not the expected one,
                // another thread changed the field after it was read, so the combine or remove is
                // redone on the new value.
                do
                {
                    expected = current;
                    NodeDelegate updated = (NodeDelegate)Delegate.Combine(expected, value);
                    current = Interlocked.CompareExchange<NodeDelegate>(ref this.nodeControlSurfaceAdd, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                NodeDelegate expected;
                NodeDelegate current = this.nodeControlSurfaceAdd;
                do
                {
                    expected = current;
                    NodeDelegate updated = (NodeDelegate)Delegate.Remove(expected, value);
                    current = Interlocked.CompareExchange<NodeDelegate>(ref this.nodeControlSurfaceAdd, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }

        /// <summary>
        /// When false, Evaluate runs the root patch preprocess pass before evaluating this patch.
        /// </summary>
        public bool IsLocal
        {
            get
            {
                return this.isLocal;
            }
            set
            {
                this.isLocal = value;
            }
        }

        private bool isLocal;

        /// <summary>
        /// Every instance starts with the same fixed Id; SetUid replaces it, for example with an id
        /// read from file.
        /// </summary>
        public AutomatonPatch(Project project, IGlobalNodeLister nodeLister)
            : base()
        {
            this.Id = new Guid("545C9C96-4721-4FFC-AE2E-AC600CEBABE4");

            this.nodeLister = nodeLister;
            this.project = project;
            this.Context = project.Context;
            this.IsLocal = false;

            // A node counts as pending while its Evaluated flag is false; the evaluator resets and
            // evaluates containers through these three callbacks.
            this.evaluator = new SimplePatchEvaluator<AutomatonNodeContainer>
            (
                n => n.Reset(),
                n => n.Evaluate(),
                n => !n.Evaluated
            );
        }

        public void SetUid(Guid uid)
        {
            this.Id = uid;
        }

        public void ReInit()
        {
            // Initialized is empty in this class, so this call has no effect here.
            this.Initialized();
        }

        /// <summary>
        /// Collects the exposed parameter of every outlet whose instance reports HasChanged and has
        /// a non-null ep. A parameter is kept when its owner node sits directly in the root patch,
        /// or when the owner's patch has the id of a node in root's patchnodes. patchnodes is
        /// refilled by RootPatch.PreProcess, so the result reflects the latest preprocess pass. The
        /// test runs once per entry of patchnodes, so an empty list yields an empty result.
        /// </summary>
        public List<IExposedParameter> ChangedParameters
        {
            get
            {
                var result = new List<IExposedParameter>();

                var nodes = this.project.RootPatch.patchnodes;

                foreach (OutletData data in this.outletnodes)
                {
                    if (data.Instance.HasChanged)
                    {
                        var param = data.Instance.ep;

                        if (param != null)
                        {
                            foreach (Node n in nodes)
                            {
                                if (n.Id == param.Node.ParentPatch.Id || param.Node.ParentPatch == this.project.RootPatch)
                                {
                                    result.Add(param);
                                }
                            }
                        }
                    }
                }

                return result;
            }
        }

        public bool IsConnected(Node n, INodeParameter p)
        {
            // Proxies are matched by the id of the node they expose; the first match is used.
            OutletNodeData outletNodeData = this.proxies.Where<OutletNodeData>((OutletNodeData op) => op.Instance.NodeId == n.Id).FirstOrDefault<OutletNodeData>();

            if (outletNodeData == null)
            {
                // A node that no proxy exposes counts as unconnected.
                return false;
            }

            return outletNodeData.Instance.IsConnected(p);
        }

        /// <summary>
        /// Outside a file load, builds a new proxy node from the "flt.automaton.proxy" metadata at
        /// the origin, titled after n and registered as must-evaluate. During a load, it re-exposes
        /// n on a proxy already created for n's id. If no such proxy exists yet, it queues n until
        /// one loads.
        /// </summary>
        public void ExposeNode(Node n, bool fromfile)
        {
            if (!fromfile)
            {
                INodeMetadata metadata = this.nodeLister.FindBySystemName("flt.automaton.proxy");
                Node node = new Node(n.Title, 0f, 0f);
                AutomatonNodeContainer container = new AutomatonNodeContainer();
                container.SetTitle(metadata.Name);
                container.Initialize(node, this.Context, metadata, null);

                OutletNodeData outletNodeData = new OutletNodeData();
                outletNodeData.Instance = container.Instance as AutomatonProxyNodeInstance;
                outletNodeData.Node = node;
                outletNodeData.Container = container;
                outletNodeData.Node.Initialize(outletNodeData.Container, outletNodeData.Instance, this, metadata);
                // Node.Initialize has already bound the instance to this patch before the node is
                // handed over for exposure.
                outletNodeData.Instance.ExposeNode(n);

                this.evaluator.RegisterNode(outletNodeData.Container, true);
                this.AddNode(outletNodeData.Node);

                // The cast assumes the parent patch also implements IInternalPatch.
                if (!this.patches.Contains<IPatch>(n.ParentPatch))
                {
                    this.patches.Add((IInternalPatch)n.ParentPatch);
                }

                this.proxies.Add(outletNodeData);
            }
            else
            {
                OutletNodeData outletNodeData = null;

                // The loop does not break, so the last proxy with a matching id is the one used.
                foreach (OutletNodeData proxy in this.proxies)
                {
                    if (proxy.Instance.NodeId == n.Id)
                    {
                        outletNodeData = proxy;
                    }
                }

                if (outletNodeData != null)
                {
                    outletNodeData.Instance.ExposeNode(n);
                }
                else
                {
                    // NodeInstance_Loaded picks this up when a proxy with n's id finishes loading.
                    OutletNodeDef outletNodeDef = new OutletNodeDef();
                    outletNodeDef.Node = n;
                    this.pendingnodedef.Add(outletNodeDef);
                }
            }
        }

        /// <summary>
        /// Same two paths as ExposeNode, but for a single parameter through an
        /// "flt.automaton.outlet" node. The outlet is titled node title, dash, parameter name, so
        /// node "Osc" with parameter "Freq" gives "Osc-Freq".
        /// </summary>
        public void ExposeParameter(Node n, INodeParameter p, bool fromfile)
        {
            if (!fromfile)
            {
                INodeMetadata metadata = this.nodeLister.FindBySystemName("flt.automaton.outlet");
                Node node = new Node(n.Title, 0f, 0f);
                AutomatonNodeContainer container = new AutomatonNodeContainer();
                container.SetTitle(metadata.Name);
                container.Initialize(node, this.Context, metadata, null);

                OutletData outletDatum = new OutletData();
                outletDatum.Instance = container.Instance as AutomatonOutletNodeInstance;
                outletDatum.Node = node;
                outletDatum.Container = container;
                outletDatum.Node.Initialize(outletDatum.Container, outletDatum.Instance, this, metadata);

                outletDatum.Node.NodeContainer.Title.Value = n.Title + "-" + p.Name;
                // The lambda captures n, p and outletDatum, so renaming the source node rebuilds
                // the title in the same format.
                n.Renamed += (sender, args) => outletDatum.Node.NodeContainer.Title.Value = n.Title + "-" + p.Name;
                outletDatum.Instance.ExposeParameter(n, p);
                this.evaluator.RegisterNode(outletDatum.Container, true);
                this.AddNode(outletDatum.Node);

                if (!this.patches.Contains<IPatch>(n.ParentPatch))
                {
                    this.patches.Add((IInternalPatch)n.ParentPatch);
                }

                this.outletnodes.Add(outletDatum);
            }
            else
            {
                OutletData outletDatum = null;

                foreach (OutletData outlet in this.outletnodes)
                {
                    // An outlet matches only when both the node id and the parameter name agree,
                    // since one node can have several exposed parameters.
                    if (outlet.Instance.NodeId == n.Id && outlet.Instance.ParamName == p.Name)
                    {
                        outletDatum = outlet;
                    }
                }

                if (outletDatum != null)
                {
                    outletDatum.Instance.ExposeParameter(n, p);
                    // The from-file path records the parent patch too, as the new-node path does.
                    if (!this.patches.Contains<IPatch>(n.ParentPatch))
                    {
                        this.patches.Add((IInternalPatch)n.ParentPatch);
                    }
                }
                else
                {
                    // Instance_Loaded picks this up when an outlet with the same node id and
                    // parameter name finishes loading.
                    OutletDef outletDef = new OutletDef();
                    outletDef.Node = n;
                    outletDef.Param = p;
                    this.pendingdef.Add(outletDef);
                }
            }
        }


        public void UnExposeParameter(INodeParameter p)
        {
            // Passes p to every outlet instance; entries stay in outletnodes whatever each
            // instance does with it.
            this.outletnodes.ForEach(data => data.Instance.UnExposeParameter(p));
        }

        protected override void Initialized()
        {
        }

        public void AddToControlSurface(Node n)
        {
            // The event fires only for nodes whose instance is both an IUINodeInstance and an
            // IOSCControlNode, and only when at least one handler is subscribed.
            if (n.NodeInstance is IUINodeInstance && n.NodeInstance is IOSCControlNode && this.nodeControlSurfaceAdd != null)
            {
                this.nodeControlSurfaceAdd(n);
            }
        }

        public bool IsExposed(Node n)
        {
            // Compares the exposed node by reference, unlike IsConnected, which compares ids.
            return this.proxies.Where<OutletNodeData>((OutletNodeData p) => p.Instance.ExposedNode == n).Any<OutletNodeData>();
        }

        public override void Evaluate()
        {
            if (!this.IsLocal)
            {
                // PrePass is set only around the preprocess call, so root nodes can tell that pass
                // apart from normal evaluation; the pass also refills root's patchnodes for
                // ChangedParameters.
                this.project.Context.PrePass = true;
                this.project.RootPatch.PreProcess();
                this.project.Context.PrePass = false;
            }

            // The base class's watched node is handed to the evaluator, with its container cast to
            // the automaton type.
            if (watchedNode != null)
                this.evaluator.watchednode = (AutomatonNodeContainer)watchedNode.NodeContainer;
            else
                this.evaluator.watchednode = null;

            this.evaluator.Evaluate();
        }

        protected override void OnNodeAdded(Node node)
        {
        }

        protected override void OnNodeRemoved(Node node)
        {
            // Every node in this patch is expected to carry an AutomatonNodeContainer.
            AutomatonNodeContainer nodeContainer = (AutomatonNodeContainer)node.NodeContainer;

            if (nodeContainer.Instance is AutomatonProxyNodeInstance)
            {
                // First assumes each proxy node in the patch has an entry in proxies; CreateNode
                // and ExposeNode add one for every proxy they build.
                OutletNodeData p = proxies.Where((OutletNodeData op) => op.Instance == nodeContainer.Instance).First();
                
                proxies.Remove(p);
            }

            // Unregistering keeps the evaluator from visiting the removed node.
            this.evaluator.UnregisterNode(node);
        }

        public void CreateProxyNode(Node proxy, Node parentnode, IAutomatonNodeInstance proxyInstance)
        {
            proxy.IsProxy = true;
            proxy.ProxyParent = parentnode;

            AutomatonNodeContainer nodeContainer = new AutomatonNodeContainer();
            nodeContainer.SetTitle(proxy.Name);
            nodeContainer.InitializeProxy(parentnode, proxy, this.Context, proxyInstance);

            proxy.Initialize(nodeContainer, nodeContainer.Instance, this, parentnode.Metadata);

            this.evaluator.RegisterNode(nodeContainer, false);
            this.AddNode(proxy);
        }

        public void CreateProxy(Node node, IAutomatonNodeInstance proxyInstance)
        {
            // The new node copies the parent's name, and its position is truncated to whole units,
            // so 12.7 becomes 12.
            this.CreateProxyNode(new Node(node.Name, (int)node.PositionX, (int)node.PositionY), node, proxyInstance);
        }

        /// <summary>
        /// Builds containers for nodes created from metadata, as during loading. Outlets and
        /// proxies are tracked and subscribe to Loaded so that pending from-file exposures can
        /// attach once they finish loading. They are registered as must-evaluate, as is any node
        /// whose AutomatonNodeMetadata sets MustEvaluate.
        /// </summary>
        protected override void CreateNode(Node node, INodeMetadata metadata)
        {
            AutomatonNodeContainer nodeContainer = new AutomatonNodeContainer();
            nodeContainer.SetTitle(metadata.Name);
            nodeContainer.Initialize(node, this.Context, metadata, null);

            node.Initialize(nodeContainer, nodeContainer.Instance, this, metadata);

            bool mustEvaluate = false;

            if (nodeContainer.Instance is AutomatonOutletNodeInstance)
            {
                OutletData outletDatum = new OutletData();
                outletDatum.Instance = nodeContainer.Instance as AutomatonOutletNodeInstance;
                outletDatum.Node = node;
                outletDatum.Instance.Loaded += new EventHandler(Instance_Loaded);
                outletDatum.Container = nodeContainer;
                this.outletnodes.Add(outletDatum);
                mustEvaluate = true;
            }

            if (nodeContainer.Instance is AutomatonProxyNodeInstance)
            {
                OutletNodeData outletNodeDatum = new OutletNodeData();
                outletNodeDatum.Instance = nodeContainer.Instance as AutomatonProxyNodeInstance;
                outletNodeDatum.Node = node;
                outletNodeDatum.Container = nodeContainer;
                outletNodeDatum.Instance.Loaded += new EventHandler(this.NodeInstance_Loaded);
                this.proxies.Add(outletNodeDatum);
                mustEvaluate = true;
            }

            if (metadata is AutomatonNodeMetadata)
            {
                if (((AutomatonNodeMetadata)metadata).MustEvaluate)
                {
                    mustEvaluate = true;
                }
            }

            this.evaluator.RegisterNode(nodeContainer, mustEvaluate);
        }

        /// <summary>
        /// Wraps an existing instance in a new node at the origin with no metadata, registered as
        /// not must-evaluate.
        /// </summary>
        public void CreateNode(IAutomatonNodeInstance instance, string name)
        {
            Node node = new Node(name, 0f, 0f);
            AutomatonNodeContainer nodeContainer = new AutomatonNodeContainer();
            nodeContainer.SetTitle(name);

            nodeContainer.Initialize(node, this.Context, null, instance);

            node.Initialize(nodeContainer, nodeContainer.Instance, this, null);

            this.evaluator.RegisterNode(nodeContainer, false);
            this.AddNode(node);
        }

        /// <summary>
        /// Exposes every pending node definition whose id matches the loaded proxy's NodeId. The
        /// match is remembered and removed only after the loop, because the list cannot change
        /// while it is being enumerated.
        /// </summary>
        private void NodeInstance_Loaded(object sender, EventArgs e)
        {
            AutomatonProxyNodeInstance proxy = (AutomatonProxyNodeInstance)sender;
            OutletNodeDef toberemoved = null;
            foreach (OutletNodeDef outletNodeDef in this.pendingnodedef)
            {
                if (outletNodeDef.Node.Id != proxy.NodeId)
                {
                    continue;
                }
                toberemoved = outletNodeDef;
                proxy.ExposeNode(outletNodeDef.Node);
            }
            if (toberemoved != null)
            {
                this.pendingnodedef.Remove(toberemoved);
            }
        }

        /// <summary>
        /// Same as NodeInstance_Loaded for outlets, except a pending definition must also match the
        /// outlet's parameter name.
        /// </summary>
        private void Instance_Loaded(object sender, EventArgs e)
        {
            AutomatonOutletNodeInstance outlet = (AutomatonOutletNodeInstance)sender;
            OutletDef toberemoved = null;
            foreach (OutletDef outletDef in this.pendingdef)
            {
                if (outletDef.Node.Id != outlet.NodeId || outletDef.Param.Name != outlet.ParamName)
                {
                    continue;
                }
                toberemoved = outletDef;
                outlet.ExposeParameter(outletDef.Node, outletDef.Param);
            }
            if (toberemoved != null)
            {
                this.pendingdef.Remove(toberemoved);
            }
        }

        /// <summary>
        /// Bundles an outlet node with its instance and container.
        /// </summary>
        private class OutletData
        {
            public Node Node
            {
                get;
                set;
            }

            public AutomatonOutletNodeInstance Instance
            {
                get;
                set;
            }

            public AutomatonNodeContainer Container
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Bundles a proxy node with its instance and container.
        /// </summary>
        private class OutletNodeData
        {
            public Node Node
            {
                get;
                set;
            }

            public AutomatonProxyNodeInstance Instance
            {
                get;
                set;
            }

            public AutomatonNodeContainer Container
            {
                get;
                set;
            }
        }

        /// <summary>
        /// A parameter exposure read from file and waiting for its outlet to load.
        /// </summary>
        private class OutletDef
        {
            public Node Node
            {
                get;
                set;
            }

            public INodeParameter Param
            {
                get;
                set;
            }
        }

        /// <summary>
        /// A node exposure read from file and waiting for its proxy to load.
        /// </summary>
        private class OutletNodeDef
        {
            public Node Node
            {
                get;
                set;
            }
        }
    }
}
