/*
 * Keeps a patch's nodes and links in two lists and runs every change to them through private Raise
 * methods. Each Raise method calls the virtual hook first, then each registered listener, then the
 * public event. Creating a node from the editor does not change the graph directly: it builds an
 * execute and undo pair of actions and raises them through NewCommand, and whatever handles that
 * event decides when to run them. Initialize must run before CreateNode, because CreateNode reads
 * Context.AppMode. The selection, zoom/pan and snap helpers are built in the constructor, while
 * the local automaton is built on the first SetAutomaton call and kept after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlareTic.Graph.Interface;
using SharpDX;
using FlareTic.Graph.Model;
using FeralTic.DX;
using FlareTic.Graph.Actions;
using FlareTic.API.Graph;
using FlareTic.Editor.Controls.Graph;
using FlareTic.API;
using FlareTic.API.Components;
using FlareTic.Core.Engine.Automaton;

using FlareTic.API.Designer;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// Subclasses supply the node construction step (the protected CreateNode overload) and
    /// Evaluate; the graph bookkeeping and notification order live here.
    /// </summary>
    public abstract class AbstractPatch : IInternalPatch, IPatch
    {
        private List<Node> nodes;
        private List<Link> links;
        /// <summary>
        /// Stays null until SetAutomaton is called, so LocalAutomaton can return null before that.
        /// </summary>
        private LocalAutomaton automaton;
        public Node watchedNode;


       
        /// <summary>
        /// Backing delegate for NodeAdded; RaiseNodeAdded invokes it after the OnNodeAdded hook and
        /// the listeners.
        /// </summary>
        private NodeEventHandler nodeAdded;

        /// <summary>
        /// Called by the public CreateNode before the node is selected or added to the list, so an
        /// implementation does not yet find the node in NodeList.
        /// </summary>
        protected abstract void CreateNode(Node node, INodeMetadata metadata);

        public abstract void Evaluate();

        public Guid Id { get; protected set; }

        public FlareTic.Core.Commands.UndoRedoStack CommandManager { get; set; }
        public bool LoadingFromFile { get; set; }
        public INodeContainer ParentContainer { get; set; }
        public bool IsReadOnly { get; protected set; }
        protected IFlareContext Context { get; set; }

        public virtual bool ShowPinNames
        {
            get
            {
                return true;
            }
        }

        public virtual bool AllowAutomaton
        {
            get
            {
                return true;
            }
        }

        public LocalAutomaton LocalAutomaton
        {
            get
            {
                return this.automaton;
            }
        }


        /// <summary>
        /// Returns the live list, not a copy; adding or removing through it skips every hook,
        /// listener and event.
        /// </summary>
        public List<Node> NodeList
        {
            get
            {
                return this.nodes;
            }
        }

        public IEnumerable<INode> Nodes
        {
            get
            {
                return this.nodes;
            }
        }

        public IEnumerable<ILink> Links
        {
            get
            {
                return this.links;
            }
        }

        public int NodeCount
        {
            get
            {
                return this.nodes.Count;
            }
        }

        /// <summary>
        /// Listeners are called in registration order; nothing checks for duplicates, so a listener
        /// registered twice gets each notification twice.
        /// </summary>
        private List<IInternalPatchListener> listeners = new List<IInternalPatchListener>();

        public void RegisterListener(IInternalPatchListener listener)
        {
            this.listeners.Add(listener);
        }

        public void UnregisterListener(IInternalPatchListener listener)
        {
            this.listeners.Remove(listener);
        }

        


        public event NodeEventHandler NodeAdded
        {
            add
            {
                this.nodeAdded += value;
            }
            remove
            {
                this.nodeAdded -= value;
            }
        }

        private NodeEventHandler nodeRemoved;

        public event NodeEventHandler NodeRemoved
        {
            add
            {
                this.nodeRemoved += value;
            }
            remove
            {
                this.nodeRemoved -= value;
            }
        }

        private LinkEvenHandler linkAdded;

        public event LinkEvenHandler LinkAdded
        {
            add
            {
                this.linkAdded += value;
            }
            remove
            {
                this.linkAdded -= value;
            }
        }

        private LinkEvenHandler linkRemoved;

        public event LinkEvenHandler LinkRemoved
        {
            add
            {
                this.linkRemoved += value;
            }
            remove
            {
                this.linkRemoved -= value;
            }
        }

        private PatchSelection selection;
      

        public PatchSelection Selection
        {
            get
            {
                return this.selection;
            }
        }

        private ZoomPanManager zoompan;
        private SnapGridManager snap;


        public ZoomPanManager ZoomPan { get { return this.zoompan; } }

        public SnapGridManager Snap { get { return this.snap; } }

        #region Redo/Undo commands


        /// <summary>
        /// Each payload is an (execute, undo) pair. With no subscriber, CreateNode(metadata, args)
        /// builds the pair and drops it, so no node is created.
        /// </summary>
        private EventHandler<Tuple<System.Action, System.Action>> newCommand;

        public event EventHandler<Tuple<System.Action, System.Action>> NewCommand
        {
            add
            {
                this.newCommand += value;
            }
            remove
            {
                this.newCommand -= value;
            }
        }

        #endregion


        /// <summary>
        /// PatchSelection receives this patch, so the selection is tied to this instance from
        /// construction on.
        /// </summary>
        public AbstractPatch()
        {
            this.nodes = new List<Node>();
            this.links = new List<Link>();
            this.selection = new PatchSelection(this);
            this.zoompan = new ZoomPanManager();
            this.snap = new SnapGridManager();
        }

        public void SetReadOnly(bool ro)
        {
            this.IsReadOnly = ro;
        }

        public void SetUid(Guid uid)
        {
            this.Id = uid;
        }

        #region Node Events

        protected virtual void OnNodeAdded(Node node)
        {
            
        }      

        protected virtual void OnNodeRemoved(Node node)
        {
           
        }

        protected virtual void OnLinkAdded(Link link)
        {
            
        }

        protected virtual void OnLinkRemoved(Link link)
        {
            
        }

        #endregion

        #region node collection events methods

        private void RaiseNodeAdded(Node node)
        {
            OnNodeAdded(node);
            this.listeners.ForEach((i) => i.NodeAdded(node)); 
            if (nodeAdded != null)
                nodeAdded(this, new NodeEventArgs(node));
        }

        private void RaiseNodeRemoved(Node node)
        {
            OnNodeRemoved(node);
            this.listeners.ForEach((i) => i.NodeRemoved(node));
            if (nodeRemoved != null)
                nodeRemoved(this, new NodeEventArgs(node));
        }

        private void RaiseLinkAdded(Link link)
        {
            OnLinkAdded(link);
            this.listeners.ForEach((i) => i.LinkAdded(link));
            if (linkAdded != null)
                linkAdded(this, new LinkEventArgs(link));
        }

        private void RaiseLinkRemoved(Link link)
        {
            OnLinkRemoved(link);
            this.listeners.ForEach((i) => i.LinkRemoved(link));
            if (linkRemoved != null)
                linkRemoved(this, new LinkEventArgs(link));
        }

        #endregion

        protected virtual void Initialized() { }

        /// <summary>
        /// Sets Context first, so the Initialized override can already read it.
        /// </summary>
        public void Initialize(IFlareContext context)
        {
            Context = context;

            // Viewer mode forces the patch read-only, whatever SetReadOnly set earlier.
            if (context.AppMode == eAppMode.Viewer)
            {
                this.IsReadOnly = true;
            }

            this.Initialized();
        }


        /// <summary>
        /// Create local automaton
        /// </summary>
        /// <param name="project"></param>
        /// <param name="lister"></param>
        public void SetAutomaton(FlareTic.Graph.Model.Project project, Core.NodeListers.GlobalNodeLister lister)
        {
            // Only the first call builds the automaton; the project and lister passed on later
            // calls are ignored.
            if (this.automaton != null)
            {
                return;
            }

            this.automaton = new LocalAutomaton(this);
            this.automaton.Initialize(project, lister);
        }

        public Node FindParentNode(IPinInstance instance)
        {
            // Scans every pin of every node and compares RawInstance by reference; the cost grows
            // with nodes times pins. Returns null if no pin holds the instance.
            foreach (var node in this.nodes)
            {
                foreach (Pin p in node.Pins)
                {
                    if (p.RawInstance == instance)
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///  Get Patch Transformed points
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Vector2 GetPoint(float x, float y)
        {
            // Maps a point through the current zoom/pan transform, the same mapping CreateNode
            // uses before snapping.
            return this.zoompan.TransformPoint(new Vector2(x, y));
        }


        #region Current nodes/links manipulation

        /// <summary>
        ///  Clears Nodes and Links
        /// </summary>
        public void ClearPatch()
        {
            // Nodes are cleared before links; ClearLinks only empties the list, without calling
            // Delete or raising LinkRemoved.
            this.ClearNodes();

            this.ClearLinks();

            this.selection.ClearSelection();        
        }

        public void ClearLinks()
        {
            this.links.Clear();
        }

        public void ClearNodes()
        {
            
            // Nested patches are cleared recursively. For each node only the OnNodeRemoved hook
            // runs, with no listener call or NodeRemoved event, and then its instance is disposed.
            foreach (Node n in this.Nodes)
            {
                if (n.IsPatch)
                {
                    n.AsPatch.Patch.ClearPatch();
                }
                
                this.OnNodeRemoved(n);
                if (n.NodeInstance != null) n.NodeInstance.Dispose();
            }

            nodes.Clear();

            this.selection.ClearSelection();
        }

        /// <summary>
        /// Get affected links for local selection
        /// </summary>
        /// <returns></returns>
        public List<Link> GetAffectedLinks()
        {
            // Collects selected links plus every link touching a selected node, skipping read-only
            // links and read-only nodes. Example: node A is selected, link A–B is selected, and
            // links A–B and A–C exist; the result is [A–B, A–C], with A–B appearing once.
            var result = new List<Link>();

            Link l;

            foreach (var selectedLink in this.selection.SelectedLinks)
            {
                l = (Link)selectedLink;
                if (l.IsReadOnly)
                {
                    continue;
                }

                result.Add(l);
            }

            foreach (Node node in this.selection.SelectedNodes)
            {
                if (node.IsReadOnly)
                {
                    continue;
                }
                foreach (var link in this.links)
                {
                    l = link;
                    if (l.IsReadOnly)
                    {
                        continue;
                    }

                    if (l.Sink.ParentNode == node || l.Source.ParentNode == node)
                    {
                        // Contains is a linear search, so the cost rises with selected nodes times
                        // links times result size.
                        if (!result.Contains(l))
                            result.Add(l);
                    }
                }
            }

            return result;
        }

        public void DeleteSelection()
        {
            // Selected links are removed before selected nodes; RemoveNode then removes any
            // remaining links on those nodes' pins.
            foreach (Link l in this.selection.SelectedLinks)
            {
                if (!l.IsReadOnly)
                {
                    this.RemoveLink(l);
                }
            };

            foreach (Node n in this.selection.SelectedNodes)
            {
                if (!n.IsReadOnly)
                {
                    this.RemoveNode(n);
                }
            }

            // The selection is cleared at the end, so it still lists the removed items while the
            // removals run.
            this.selection.ClearSelection();
        }

        public void RemoveNode(Node n)
        {
            List<Link> linksToRemove;
            foreach (Pin p in n.Pins)
            {
                // ToList takes a snapshot before removal, because RemoveLink changes this.links
                // and a lazy query over it would fail while the list is being modified.
                linksToRemove = this.links.Where((l) => l.HasPin(p)).ToList();

                linksToRemove.ForEach((Link l) => this.RemoveLink(l));
            }

            // Raised after the node's links are gone but before its instance is disposed and
            // before it leaves the list, so handlers still see the node in NodeList with a live
            // instance.
            RaiseNodeRemoved(n);

            if (n.NodeInstance != null)
            {
                n.NodeInstance.Dispose();
            }

            nodes.Remove(n);
        }

        public void CreateNode(INodeMetadata metadata, Node n)
        {
            // Steps in order: the subclass builds the node, a nested patch takes the node's Id as
            // its own, script nodes get template code except in Player mode, the node is selected,
            // and then it is added and announced.
            this.CreateNode(n, metadata);

            if (n.IsPatch)
            {
                n.AsPatch.Patch.SetUid(n.Id);
            }

            if (n.NodeInstance is IScriptNodeInstance)
            {
                var inst = (IScriptNodeInstance)n.NodeInstance;
                if (this.Context.AppMode != eAppMode.Player)
                {
                    inst.SetTemplateCode();
                }
            }

            this.Selection.Select(n);

            nodes.Add(n);

            RaiseNodeAdded(n);
        }

        public void CreateNode(INodeMetadata metadata, FlareTic.Graph.Actions.AddNodeCommandArgs args)
        {
            System.Action executeMethod = () =>
            {
                // The screen position goes through the zoom/pan transform and is then snapped to
                // the grid, so the node lands on grid coordinates inside the graph.
                Vector2 graphRealtivePosition = this.ZoomPan.TransformPoint(new Vector2(args.PositionX, args.PositionY));
                graphRealtivePosition = this.Snap.SnapPoint(graphRealtivePosition);
                // args.uid is used as the node Id so the undo action can find this same node
                // later.
                Node n = new Node(metadata.Name, graphRealtivePosition.X, graphRealtivePosition.Y, args.uid);
                this.CreateNode(metadata, n);
            };

            System.Action undoMethod = () =>
            {
                // First throws InvalidOperationException if no node has this uid, for example when
                // undo runs without the execute action having run.
                this.RemoveNode(this.nodes.Where((n) => n.Id == args.uid).First());
            };          

            if (this.newCommand != null)
            {
                this.newCommand(this, new Tuple<System.Action, System.Action>(executeMethod, undoMethod));
            }       

      
        }

        /// <summary>
        /// Adds and raises events without the subclass CreateNode step, without selecting the node
        /// and without the script template step.
        /// </summary>
        protected void AddNode(Node node)
        {
            this.nodes.Add(node);
            RaiseNodeAdded(node);
        }

        #endregion

        #region listeners

        /// <summary>
        /// Lister node list request
        /// </summary>
        /// <param name="position"></param>
        /// <param name="cursor"></param>
        public void RequestNodeList(Vector2 position, Vector2 cursor)
        {
            // Only forwards the request; with no listeners registered, nothing happens.
            this.listeners.ForEach((i) => i.NodeListRequest(this, position, cursor));
        }

        public void ShowLocalAutomaton()
        {
            this.listeners.ForEach((i) => i.ShowLocalAutomaton(this));
        }

        public void OpenNode(Node node)
        {
            this.listeners.ForEach((i) => i.NodeOpenRequest(node));
        }

        #endregion

        #region Link manipulation


        /// <summary>
        /// The event fires while the link is still attached and still in the list; Delete and the
        /// removal from the list come after.
        /// </summary>
        public void RemoveLink(Link link)
        {
            RaiseLinkRemoved(link);

            link.Delete();

            this.links.Remove(link);
        }

        /// <summary>
        /// Apply runs before the link is stored and announced, so handlers see a link that is
        /// already applied.
        /// </summary>
        public Link AddLink(Pin p1, Pin p2)
        {
            var link = new Link(p1, p2);

            link.Apply();

            this.links.Add(link);

            RaiseLinkAdded(link);

            return link;            
        }

        public Link AddLink(Link l)
        {
            // Same order as the pin overload; nothing checks whether this link, or one between the
            // same pins, already exists.
            l.Apply();

            this.links.Add(l);

            RaiseLinkAdded(l);

            return l;

           
        }

        public IEnumerable<ILink> FindLinks(Node node)
        {
            // The query is lazy and runs over the live list when enumerated, unlike FindAllLinks,
            // which returns a snapshot.
            return this.Links.Where((l) => l.Sink.ParentNode == node || l.Source.ParentNode == node);
        }


        

        public IEnumerable<ILink> FindAllLinks(Pin pin)
        {            
            return this.links.Where((l) => l.HasPin(pin)).ToList();
        }

        public Link FindLink(Pin p1, Pin p2)
        {
            // Matches the pin pair in either direction and returns the first match, or null.
            foreach (var link in this.links)
            {
                if ((link.Sink == p1 && link.Source == p2) ||
                    (link.Source == p1 && link.Sink == p2))
                {
                    return link;
                }
            }

            return null;
        }

        #endregion



        #region Node methods

        public Node FindNode(string id)
        {
            // new Guid throws on a null or malformed string rather than returning null.
            return FindNode(new Guid(id));
        }

        public Node FindNode(Guid uid)
        {
            // Returns null when no node has this Id.
            return this.nodes.Where((n) => n.Id == uid).FirstOrDefault();
        }


        #endregion


        public virtual bool AllowCustomBackGround
        {
            get { return true; }
        }

        /// <summary>
        /// Registers infos for State Change Node
        /// </summary>
        /// <param name="info"></param>
        public void RegisterStateNode(Engine.Nodes.StateNodeInfo info)
        {
            // Dictionary.Add throws ArgumentException if a ParentNodeId is registered twice.
            statenodeinfos.Add(info.ParentNodeId, info);
        }

        public Engine.Nodes.StateNodeInfo GetInfo(System.Guid parentnodeid)
        {
            // Returns null for an unregistered parent Id instead of throwing.
            if (this.statenodeinfos.ContainsKey(parentnodeid))
                return this.statenodeinfos[parentnodeid];
            else
                return null;
        }

        /// <summary>
        /// Keyed by the ParentNodeId of each registered StateNodeInfo.
        /// </summary>
        Dictionary<Guid, Engine.Nodes.StateNodeInfo> statenodeinfos = new Dictionary<Guid, Engine.Nodes.StateNodeInfo>();

  






    }
}
