/*
 * Exposes at most one parameter of another node as a pin in its container, updates it on each
 * Evaluate and saves which node and parameter it is tied to. AssignContainer must run before
 * ExposeParameter, because the pin factory comes from the container. LoadObject only records the
 * stored node id and parameter name and raises Loaded. It does not attach a parameter itself.
 * PersistObject gives null while nothing is exposed.
 */
namespace FlareTic.Graph.Model.Automaton
{
    using System;
    using FlareTic.API;
    using FlareTic.Graph.Interface;
    using FlareTic.Graph.Model.Automaton;
    using FlareTic.Runtime.Serialization;
    using FlareTic.Core.Model.Graph;
    using Newtonsoft.Json;

    [AutomatonNode(
        Name = "Outlet",
        Category = "Automaton",
        ShowInList = false,          // do not show this node in the IONode or Node search
        SystemName = "flt.automaton.outlet"
        )]
    public class AutomatonOutletNodeInstance : IAutomatonNodeInstance, IPersistableNodeInstance
    {
        /// <summary>
        /// Null while no parameter is exposed. Evaluate, PersistObject and UnExposeParameter all
        /// test for that.
        /// </summary>
        public IExposedParameter ep = null;

        private IAutomatonNodeContainer container = null;

        public bool PostAssign
        {
            get { return false; }
        }

        public bool HasChanged { get; protected set; }

        /// <summary>
        /// Lets go of p when it is the exposed parameter; the pin stays but drives nothing.
        /// </summary>
        public void UnExposeParameter(INodeParameter p)
        {
            // Requests for any other parameter are ignored. Nulling ep after Dispose makes
            // Evaluate and PersistObject skip it.
            if (ep != null && ep.RawParameter == p)
            {
                ep.Dispose();
                ep = null;
            }
        }

        private void AttachExposedParameter(IExposedParameter p)
        {
            ep = p;
        }

        public void ExposeParameter(Node n, INodeParameter p)
        {
            IExposedParameter expParam = ExposedParameterFactory.Create(n, p, container.PinFactory);     // create the exposed parameter
            // The factory returns null for parameters it cannot wrap; ep is then left as it was.
            // Pins are reordered in either case.
            if (expParam != null) AttachExposedParameter(expParam);
            container.PinFactory.ReorderPins();
        }

        public void Evaluate()
        {
            if (ep != null)
            {
                // HasChanged reflects only the latest Evaluate and keeps its old value while ep is
                // null.
                HasChanged = ep.Update();
            }
        }

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.container = container;
        }

        public void Dispose()
        {
        }

        public object PersistObject
        {
            get
            {
                if (ep == null) return null;
                // Only the node id and the parameter name are stored, enough for LoadObject to
                // restore them.
                return new OutletPersistData
                {
                    NodeId = ep.Node.Id.ToString(),
                    ParamName = ep.RawParameter.Name
                };
            }
        }

        public Guid NodeId { get; private set; }
        public string ParamName { get; private set; }

        public class OutletPersistData
        {
            public string NodeId { get; set; }
            public string ParamName { get; set; }
        }

        public void LoadObject(string data)
        {
            try
            {
                // Any failure is swallowed: malformed JSON, a null result or a NodeId that is not
                // a Guid. In that case Loaded is not raised. If the Guid parse throws, ParamName
                // is not assigned either.
                OutletPersistData t = JsonConvert.DeserializeObject<OutletPersistData>(data);
                NodeId = new Guid(t.NodeId);
                ParamName = t.ParamName;
                if (Loaded != null) Loaded(this, new EventArgs());
            }
            catch
            {
                return;
            }
        }

        public event EventHandler Loaded;
    }
}
