/*
 * Mirrors a whole node. ExposeNode turns each of the node's exposable parameters into a pin in the
 * container and keeps the container's title in step with the node's title. Evaluate updates every
 * exposed parameter. AssignContainer must run before ExposeNode, since both the title and the pin
 * factory come from the container. Only the node id is persisted; LoadObject restores it into
 * NodeId and raises Loaded. Dispose removes the rename handler added by ExposeNode.
 */
namespace FlareTic.Graph.Model.Automaton
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FlareTic.API;
    using FlareTic.Graph.Interface;
    using FlareTic.Graph.Model.Automaton;
    using FlareTic.Runtime.Serialization;
    using FlareTic.Core.Model.Graph;
    using Newtonsoft.Json;

    [AutomatonNode(
        Name = "OutletNode",
        Category = "Automaton",
        ShowInList = false,          // do not show this node in the IONode or Node search
        SystemName = "flt.automaton.proxy"
        )]
    public class AutomatonProxyNodeInstance : IAutomatonNodeInstance, IPersistableNodeInstance
    {
        private Node n = null;
        private IAutomatonNodeContainer container = null;
        /// <summary>
        /// One entry per parameter the factory could wrap. Parameters it refused have no entry.
        /// </summary>
        private List<IExposedParameter> prms = new List<IExposedParameter>();


        public bool PostAssign
        {
            get { return false; }
        }

        public Node ExposedNode
        { get { return n; } }

        public void ExposeNode(Node n)
        {
            this.n = n;
            // Unsubscribed in Dispose so the node no longer calls back into this instance.
            this.n.Renamed += Node_Renamed;
            this.container.SetTitle(n.Title);
            // NonExposable parameters are filtered out here. ToList takes the set first, and the
            // pins are reordered once per exposed parameter.
            this.n.Parameters.Where(p => !((INodeParameter)p).NonExposable).ToList().ForEach(p => ExposeParameter(n, (INodeParameter)p));
        }

        private void Node_Renamed(object sender, EventArgs e)
        {
            this.container.SetTitle(n.Title);
        }

        public bool IsConnected(INodeParameter p)
        {
            // Gives false for parameters that have no exposed wrapper here, including those the
            // factory refused.
            var prm = prms.Where(x => x.RawParameter == p).FirstOrDefault();
            if (prm == null) return false;
            return prm.IsConnected;
        }

        private void AttachExposedParameter(IExposedParameter p)
        {
            prms.Add(p);
        }

        private void ExposeParameter(Node n, INodeParameter p)
        {
            IExposedParameter expParam = ExposedParameterFactory.Create(n, p, container.PinFactory);     // create the exposed parameter
            if (expParam != null) AttachExposedParameter(expParam);
            container.PinFactory.ReorderPins();
        }

        public void Evaluate()
        {
            // The change flags returned by Update are not kept here.
            prms.ForEach(pe => pe.Update());
        }

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.container = container;
        }

        public void Dispose()
        {
            if (n != null) n.Renamed -= Node_Renamed;
        }

        public object PersistObject
        {
            get
            {
                // Null until ExposeNode has run.
                if (n == null) return null;
                return new OutletPersistData
                {
                    NodeId = n.Id.ToString()
                };
            }
        }

        public Guid NodeId { get; private set; }

        public class OutletPersistData
        {
            public string NodeId { get; set; }
        }

        public void LoadObject(string data)
        {
            try
            {
                // Failures are swallowed as in the outlet. NodeId then keeps its earlier value and
                // Loaded is not raised.
                OutletPersistData t = JsonConvert.DeserializeObject<OutletPersistData>(data);
                NodeId = new Guid(t.NodeId);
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
