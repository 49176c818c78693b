/*
 * Base for node parameters whose subclasses supply the value type, persisted string form,
 * string-based setter and raw value. Change notification reaches ValueChanged subscribers first,
 * then the owning node once SetNode has attached one.
 */
using System;
using System.ComponentModel;
using FlareTic.API;
using FlareTic.Core.Interfaces;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Interface
{
    public abstract class AbstractParameter : INodeParameterHost
    {
        public abstract Type ParameterType
        {
            get;
        }
        public abstract String Persist
        {
            get;
        }
        public abstract void SetValueAsString(String value);
        public abstract Object RawValue { get; }
        protected Node parentnode;
        public void SetNode(Node parentnode)
        {
            this.parentnode = parentnode;
        }
        public String Category { get; set; }
        public String Name { get; set; }
        public Boolean HideInInspector { get; set; }
        public Boolean NonExposable { get; set; }

        /// <summary>
        /// Defaults to false; subclasses override it to report otherwise.
        /// </summary>
        public virtual Boolean UdpOnly
        {
            get
            {
                return false;
            }
        }
        public event EventHandler ValueChanged;
        protected void RaiseValueChanged()
        {
            // Copying to a local keeps the null check and the call on the same delegate if
            // subscribers change in between.
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
            // Before SetNode, only event subscribers are told.
            if (this.parentnode != null)
            {
                this.parentnode.RaiseParameterValueChanged(this);
            }
        }
    }
}
