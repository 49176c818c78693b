/*
 * Represents one node of a patch graph. It holds the node's identity, position, folding and
 * display state and its list of pins, and it passes the title and parameters through from the node
 * container it is bound to. A node is built with a name, position and id, and then Initialize
 * attaches the container, runtime instance, parent patch and metadata. Initialize also sets the
 * patch, script, persistable and openable flags from the interfaces the instance implements. Every
 * change to the pin list or position ends by calling Update on each pin. Moves, renames, folding
 * and parameter changes are announced through events whose handler fields are updated with a
 * lock-free compare-and-swap loop.
 */
using System;
using System.Collections.Generic;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph.Interface;
using SharpDX;
using SharpDX.Direct2D1;
using FlareTic.Common;
using FlareTic.Runtime.Components;

namespace FlareTic.Core.Model.Graph
{
    public class Node : INode, IInspectable
    {
        /// <summary>
        /// Set only by Initialize; RemovePin dereferences it, so pins cannot be removed before the
        /// node is initialized.
        /// </summary>
        private IInternalPatch parentpatch;

        /// <summary>
        /// Set only by Initialize; Title and Parameters dereference it, so both throw a null
        /// reference exception before then.
        /// </summary>
        private INodeContainer container;
        private EventHandler renamed;
        private EventHandler moved;

        private List<Pin> pins;
        private PinEventHandler pinadded;
        private PinEventHandler pinremoved;
        private INodeInstance instance;

        private bool folded;
        private NodeParameterDelegate changed;

        private EventHandler foldedchanged;

        private Guid id;
        private string name;

        private bool isReadOnly;

        private float posx;
        private float posy;

        public int DynamicHeight = 0;

        public Guid Id
        {
            get { return id; }
            protected set { id = value; }
        }

        public string Name
        {
            get { return name; }
            protected set { name = value; }
        }

        public string Title
        {
            get
            {
                return container.Title.Value;
            }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        /// <summary>
        /// Positions change only through Move, which is relative, and SetPosition, which is
        /// absolute; both refresh the pins and raise Moved.
        /// </summary>
        public float PositionX
        {
            get { return posx; }
            private set { posx = value; }
        }

        public float PositionY
        {
            get { return posy; }
            private set { posy = value; }
        }

        private bool isOpenable;
        public bool IsOpenable
        {
            get { return isOpenable; }
            private set { isOpenable = value; }
        }

        private bool canRename;
        public bool CanRename
        {
            get { return canRename; }
            set { canRename = value; }
        }

        private bool isDefault = false;
        public bool IsDefaultNode
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        public IPatch ParentPatch
        {
            get { return this.parentpatch; }
        }

        private INodeMetadata metadata;
        public INodeMetadata Metadata
        {
            get { return metadata; }
            protected set { metadata = value; }
        }

        #region INode Members
        public INodeContainer NodeContainer
        {
            get { return this.container; }
        }

        /// <summary>
        /// Handlers are added with a compare-and-swap retry loop. The current delegate is read, a
        /// combined copy is built, and the field is replaced only if no other thread changed it in
        /// between; otherwise the loop reads again. The other events in this class use the same
        /// scheme.
        /// </summary>
        public event EventHandler Renamed
        {
            add
            {
                EventHandler handler;
                EventHandler updated;
                do
                {
                    handler = this.renamed;
                    updated = (EventHandler)System.Delegate.Combine(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.renamed, updated, handler) != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler updated;
                do
                {
                    handler = this.renamed;
                    updated = (EventHandler)System.Delegate.Remove(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.renamed, updated, handler) != handler);
            }
        }

        public event EventHandler Moved
        {
            add
            {
                EventHandler handler;
                EventHandler updated;
                do
                {
                    handler = this.moved;
                    updated = (EventHandler)System.Delegate.Combine(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.moved, updated, handler) != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler updated;
                do
                {
                    handler = this.moved;
                    updated = (EventHandler)System.Delegate.Remove(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.moved, updated, handler) != handler);
            }
        }

        public IEnumerable<IPin> Pins
        {
            get { return pins; }
        }
        /// <summary>
        /// Pins and PinList expose the same list instance. Adding or removing through PinList skips
        /// the pin refresh that AddPin and RemovePin perform.
        /// </summary>
        public List<Pin> PinList
        {
            get { return pins; }
        }

        public IEnumerable<INotification> Notifications
        {
            // A new empty array is returned on each call, so enumerating it yields nothing.
            get { return new INotification[] { }; }
        }

        public event PinEventHandler PinAdded
        {
            add
            {
                PinEventHandler handler;
                PinEventHandler updated;
                do
                {
                    handler = this.pinadded;
                    updated = (PinEventHandler)System.Delegate.Combine(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<PinEventHandler>(ref this.pinadded, updated, handler) != handler);
            }

            remove
            {
                PinEventHandler handler;
                PinEventHandler updated;
                do
                {
                    handler = this.pinadded;
                    updated = (PinEventHandler)System.Delegate.Remove(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<PinEventHandler>(ref this.pinadded, updated, handler) != handler);
            }
        }

        public event PinEventHandler PinRemoved
        {
            add
            {
                PinEventHandler handler;
                PinEventHandler updated;
                do
                {
                    handler = this.pinremoved;
                    updated = (PinEventHandler)System.Delegate.Combine(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<PinEventHandler>(ref this.pinremoved, updated, handler) != handler);
            }

            remove
            {
                PinEventHandler handler;
                PinEventHandler updated;
                do
                {
                    handler = this.pinremoved;
                    updated = (PinEventHandler)System.Delegate.Remove(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<PinEventHandler>(ref this.pinremoved, updated, handler) != handler);
            }
        }

        public INodeInstance NodeInstance
        {
            get { return instance; }
        }

        private bool isPatch;
        /// <summary>
        /// AsPatch, AsScript and AsPersistable stay null unless Initialize found that the instance
        /// implements the matching interface, so check the matching Is flag before using one of
        /// them.
        /// </summary>
        public bool IsPatch
        {
            get { return isPatch; }
            protected set { isPatch = value; }
        }

        private IPatchNodeInstance asPatch;
        public IPatchNodeInstance AsPatch
        {
            get { return asPatch; }
            protected set { asPatch = value; }
        }

        private bool isScript;
        public bool IsScript
        {
            get { return isScript; }
            protected set { isScript = value; }
        }

        private IScriptNodeInstance asScript;
        public IScriptNodeInstance AsScript
        {
            get { return asScript; }
            protected set { asScript = value; }
        }

        private bool isPersistable;
        public bool IsPersistable
        {
            get { return isPersistable; }
            protected set { isPersistable = value; }
        }

        private IPersistableNodeInstance asPersistable;
        public IPersistableNodeInstance AsPersistable
        {
            get { return asPersistable; }
            protected set { asPersistable = value; }
        }

        private bool isProxy;
        public bool IsProxy
        {
            get { return isProxy; }
            set { isProxy = value; }
        }

        private Node proxyParent;
        public Node ProxyParent
        {
            get { return proxyParent; }
            set { proxyParent = value; }
        }

        private bool isState;
        public bool IsState
        {
            get { return isState; }
            set { isState = value; }
        }
        private Node stateParent;
        public Node StateParent
        {
            get { return stateParent; }
            set { stateParent = value; }
        }

        public bool firstdraw = true;

        private bool customBackGround = false;
        public bool CustomBackground
        {
            get { return customBackGround; }
            set { customBackGround = value; }
        }

        private SharpDX.Color4 customBackGroundColor;
        public SharpDX.Color4 CustomBackGroundColor
        {
            get { return customBackGroundColor; }
            set { customBackGroundColor = value; }
        }

        private bool hover = false;

        private Pin selectedpin = null;

        /// <summary>
        /// Starts with an empty pin list and IsReadOnly false; the container, instance and parent
        /// patch stay null until Initialize is called.
        /// </summary>
        public Node(string name, float x, float y, Guid uid)
        {
            this.id = uid;
            this.name = name;
            this.pins = new List<Pin>();
            this.posx = x;
            this.posy = y;
            this.isReadOnly = false;
        }
        /// <summary>
        /// Each node built this way gets its own freshly generated Guid as its id.
        /// </summary>
        public Node(string name, float x, float y)
            : this(name, x, y, Guid.NewGuid())
        {
        }

        public bool Folded
        {
            get { return folded; }
            set
            {
                // Nothing happens when the value is unchanged, so setting the same state twice
                // does not reorder pins or raise an event.
                if (folded != value)
                {
                    folded = value;
                    // Only automaton containers have their pins reordered. The reorder runs before
                    // FoldedChanded fires, so handlers see the new pin order.
                    if (NodeContainer is AutomatonNodeContainer)
                    {
                        var n = (AutomatonNodeContainer)NodeContainer;
                        n.PinFactory.ReorderPins();
                    }
                    if (this.foldedchanged != null)
                        this.foldedchanged(this, new EventArgs());
                }
            }
        }

        public void ToggleFolding()
        {
            // Goes through the Folded setter, so the reorder and the event still run.
            Folded = !folded;
        }

        public event NodeParameterDelegate ParameterValueChanged
        {
            add
            {
                NodeParameterDelegate handler;
                NodeParameterDelegate updated;
                do
                {
                    handler = this.changed;
                    updated = (NodeParameterDelegate)System.Delegate.Combine(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<NodeParameterDelegate>(ref this.changed, updated, handler) != handler);
            }

            remove
            {
                NodeParameterDelegate handler;
                NodeParameterDelegate updated;
                do
                {
                    handler = this.changed;
                    updated = (NodeParameterDelegate)System.Delegate.Remove(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<NodeParameterDelegate>(ref this.changed, updated, handler) != handler);
            }
        }

        public event EventHandler FoldedChanded
        {
            add
            {
                EventHandler handler;
                EventHandler updated;
                do
                {
                    handler = this.foldedchanged;
                    updated = (EventHandler)System.Delegate.Combine(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.foldedchanged, updated, handler) != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler updated;
                do
                {
                    handler = this.foldedchanged;
                    updated = (EventHandler)System.Delegate.Remove(handler, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.foldedchanged, updated, handler) != handler);
            }
        }

        /// <summary>
        /// Passes the node itself as sender, together with the parameter that changed; nothing
        /// happens when no handler is attached.
        /// </summary>
        internal void RaiseParameterValueChanged(INodeParameter parameter)
        {
            if (this.changed != null)
                this.changed(this, parameter);
        }

        public bool Hover { get { return hover; } set { hover = value; } }

        /// <summary>
        /// Replaces the identity without raising any event.
        /// </summary>
        public void ReassignId(Guid uid)
        {
            Id = uid;
        }

        /// <summary>
        /// Binds the node to its container, runtime instance, parent patch and metadata. It must
        /// run before Title, Parameters or RemovePin are used.
        /// </summary>
        public void Initialize(INodeContainer container, INodeInstance instance, IInternalPatch parent, INodeMetadata medadata)
        {
            this.container = container;
            this.instance = instance;
            this.parentpatch = parent;
            this.Metadata = medadata;

            // The container's rename is relayed through container_Renamed, so subscribers of
            // Renamed receive this node as sender rather than the container.
            container.Renamed += new EventHandler(container_Renamed);

            // The three checks are independent. An instance implementing several interfaces sets
            // several flags, while one implementing none leaves all flags false and the As
            // references null.
            if (instance is IPatchNodeInstance)
            {
                IsPatch = true;
                AsPatch = (IPatchNodeInstance)instance;
            }
            if (instance is IScriptNodeInstance)
            {
                IsScript = true;
                AsScript = (IScriptNodeInstance)instance;
            }
            if (instance is IPersistableNodeInstance)
            {
                IsPersistable = true;
                AsPersistable = (IPersistableNodeInstance)instance;
            }

            // A preview-only instance, for example, gives IsOpenable true while IsPatch and
            // IsScript stay false.
            this.IsOpenable = this.IsPatch || this.IsScript || this.instance is IPreviewNodeInstance;

            // Pins added before initialization are refreshed here once the node is bound.
            UpdateEllipse();
        }

        private void container_Renamed(object sender, EventArgs e)
        {
            if (this.renamed != null)
                this.renamed(this, new EventArgs());
        }

        /// <summary>
        /// Refreshes the pins by calling Update on each pin in the list.
        /// </summary>
        public void InvalidatePins()
        {
            UpdateEllipse();
        }

        /// <summary>
        /// The == comparison matches only a pin whose SystemType is exactly the given type, not a
        /// derived one. The first match in list order is returned, or null when none matches.
        /// </summary>
        public Pin FindPin(Type type)
        {
            foreach (Pin pin in Pins)
            {
                if (pin.SystemType == type)
                    return pin;
            }

            return null;
        }

        public void RemovePin(Pin pin)
        {
            // Links touching the pin are removed from the parent patch before the pin leaves the
            // list, so no link is left pointing at a detached pin.
            var links = parentpatch.FindAllLinks(pin);
            foreach (var link in links)
            {
                // Each link returned by FindAllLinks is cast to Link, so an object of any other
                // type makes this cast throw.
                parentpatch.RemoveLink((Link)link);
            }

            // List.Remove drops only the first occurrence and does nothing if the pin is absent;
            // PinRemoved is not raised here.
            pins.Remove(pin);

            InvalidatePins();
        }


        /// <summary>
        /// The string == comparison is ordinal and case-sensitive. With duplicate names the
        /// earliest pin in the list wins, and null is returned when no name matches.
        /// </summary>
        public Pin FindPin(string name)
        {
            foreach (Pin pin in Pins)
            {
                if (pin.Name == name)
                    return pin;
            }

            return null;
        }

        /// <summary>
        /// Appends without checking for duplicates or raising PinAdded, then refreshes every pin,
        /// not only the new one.
        /// </summary>
        public void AddPin(Pin pin)
        {
            pins.Add(pin);
            UpdateEllipse();
        }

        /// <summary>
        /// Offsets are relative, so a node at (10, 20) moved by (5, -3) ends at (15, 17). Pins are
        /// refreshed before Moved fires, so handlers see updated pins.
        /// </summary>
        public void Move(float x, float y)
        {
            PositionX += x;
            PositionY += y;

            UpdateEllipse();

            if (this.moved != null)
                this.moved(this, new EventArgs());
        }

        public void SetPosition(Vector2 v)
        {
            SetPosition(v.X, v.Y);
        }

        /// <summary>
        /// Absolute counterpart of Move; it raises Moved even when the new position equals the old
        /// one.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            PositionX = x;
            PositionY = y;

            UpdateEllipse();

            if (this.moved != null)
                this.moved(this, new EventArgs());
        }

        /// <summary>
        /// Calls Update on each pin in list order. It runs after every pin-list or position change
        /// made through this class and once from Initialize.
        /// </summary>
        private void UpdateEllipse()
        {
            foreach (Pin pin in Pins)
            {
                pin.Update();
            }
        }

        public Pin SelectedPin
        {
            get { return selectedpin; }
            set { selectedpin = value; }
        }

        /// <summary>
        /// Read from the container on each access, so it reflects the container's current
        /// parameters; Initialize must have run first.
        /// </summary>
        public IEnumerable<FlareTic.API.Graph.IParameter> Parameters
        {
            get { return this.container.Parameters; }
        }
        #endregion
    }

}
