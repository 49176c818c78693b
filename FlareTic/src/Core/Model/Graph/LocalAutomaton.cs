/*
 * Owns a patch's local automaton patch, which Initialize creates with a fresh id only when the
 * patch allows automata. Initialize must run before SetUid or ExposeSelection, because both use
 * the automaton that Initialize creates.
 */
using FlareTic.API;
using FlareTic.Core.NodeListers;
using FlareTic.Graph.Model;
using System;


namespace FlareTic.Core.Model.Graph
{
    public class LocalAutomaton
    {
		private AbstractPatch patch;

        public Guid AutomatonId { get; protected set; }

        private AutomatonPatch localautomaton;

        public AutomatonPatch Patch { get { return localautomaton; } }

        public LocalAutomaton(AbstractPatch patch)
		{
			this.patch = patch;
		}

		public void SetUid(Guid uid)
		{
			// Keeps the automaton's own uid and AutomatonId equal.
			localautomaton.SetUid(uid);
			AutomatonId = uid;
		}

		public void Initialize(FlareTic.Graph.Model.Project project, GlobalNodeLister lister)
		{
            if (!patch.AllowAutomaton) return;
			localautomaton = new AutomatonPatch(project, lister);
			AutomatonId = Guid.NewGuid();
			localautomaton.IsLocal = true;
			localautomaton.SetUid(AutomatonId);
        }

		public void ExposeSelection()
		{
			if (!patch.AllowAutomaton) return;
			// Acts only when exactly one node is selected.
			patch.Selection.ApplyIfSingle((n) => localautomaton.ExposeNode((Core.Model.Graph.Node)n,false));
		}
    }
}
