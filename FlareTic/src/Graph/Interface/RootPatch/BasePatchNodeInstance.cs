/*
 * Hosts a root patch of type T as a node instance. AssignContainer must come first: it stores the
 * container, creates a "States" event collector pin wired to the connect and disconnect hooks, and
 * calls Initialized. Initialize then builds the patch, links it to that container, initializes it
 * with the container's context and calls CreateControl.
 */
using FlareTic.Core.Model.Graph;
using FlareTic.API;
using FlareTic.Core.Script;
using FlareTic.Core.Engine.Parameters;

namespace FlareTic.Graph.Interface.RootPatch
{
	public abstract class BasePatchNodeInstance<T> : IRootNodeInstance, IPatchNodeInstance where T : AbstractPatch, new()
	{
		public bool IsSelected { get; set; }

		protected T patch;

		public IInternalPatch Patch
		{
			get
			{
				return this.patch;
			}
		}

		#region Events

		private event NodeEventDelegate nodeSelected = null;
		/// <summary>
		/// Explicit accessors forward to a private delegate field so that OnNodeSelected can test
		/// it for null and invoke it.
		/// </summary>
		public event NodeEventDelegate NodeSelected
		{
			add
			{
				nodeSelected += value;
			}
			remove
			{
				nodeSelected -= value;
			}
		}

		protected void OnNodeSelected(Node node)
		{
			if (nodeSelected != null)
			{
				nodeSelected(node);
			}
		}
		
		#endregion

		protected IEventCollectorPin EventCollector { get; private set; }
		protected IRootNodeContainer Container { get; private set; }

		protected virtual void EventPinConnected(IEventPinInstance pin)
		{
		}

		protected virtual void EventPinDisconnected(IEventPinInstance pin)
		{
		}

		public void AssignContainer(IRootNodeContainer container)
		{
			this.Container = container;
			this.EventCollector = container.PinFactory.CreateEventCollector("States");
			this.EventCollector.OnConnect += EventPinConnected;
			this.EventCollector.OnDisconnect += EventPinDisconnected;
			this.Initialized();
		}

		protected abstract void Initialized();

		protected abstract void CreateControl();

		public void Initialize()
		{
			this.patch = new T();
			this.patch.ParentContainer = this.Container;
			this.patch.Initialize(Container.Context);
			this.CreateControl();
		}

		protected virtual void BeforeEvaluate()
		{
		}
		protected virtual void AfterEvaluate()
		{
		}

		/// <summary>
		/// Order per call: BeforeEvaluate, then the local automaton's patch if the patch allows one
		/// and it exists, then the patch itself, then AfterEvaluate.
		/// </summary>
		public void Evaluate()
		{
			BeforeEvaluate();

			// Evaluate local automaton
			if (this.patch.AllowAutomaton && this.patch.LocalAutomaton != null)
			{
				this.patch.LocalAutomaton.Patch.Evaluate();
			}

			// Evaluate patch
			this.patch.Evaluate();

			AfterEvaluate();
		}

		public void Dispose()
		{
		}
	}
}
