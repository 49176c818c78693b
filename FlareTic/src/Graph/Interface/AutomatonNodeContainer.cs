/*
 * Wraps an automaton node instance. It uses a handed-in instance or builds one from the node's
 * metadata, gives that instance the container, and creates typed source and sink pins through an
 * automaton pin factory. Evaluate runs the instance and sets a flag that Reset clears.
 */
using System;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Model;

namespace FlareTic.Graph.Interface
{
    /// <summary>
    /// Holds an automaton node. The instance is made by the node builder, or handed in for outlets,
    /// proxies and function nodes.
    /// </summary>
    public class AutomatonNodeContainer : AbstractNodeContainer<IAutomatonPinFactory>, IAutomatonNodeContainer
    {
        /// <summary>
        /// Null unless an instance was handed in; when it is set, CreateNodeInstance uses it in
        /// place of the node builder.
        /// </summary>
        private IAutomatonNodeInstance given;

        public bool Evaluated { get; private set; }

        public void Reset()
        {
            this.Evaluated = false;
        }

        public void Evaluate()
        {
            // The flag is set even when the instance is not an IAutomatonNodeInstance and nothing
            // runs.
            this.Evaluated = true;
            var auto = this.instance as IAutomatonNodeInstance;
            if (auto != null) auto.Evaluate();
        }

        public void Initialize(Node node, IFlareContext context, INodeMetadata metadata, IAutomatonNodeInstance instance)
        {
            // Stored before the base Initialize runs, so it is already in place whenever
            // CreateNodeInstance reads it.
            this.given = instance;
            this.Initialize(node, context, metadata);
        }

        /// <summary>
        /// The proxy node mirrors parentnode; its instance is already bound to the parent's instance.
        /// </summary>
        public void InitializeProxy(Node parentnode, Node proxy, IFlareContext context, IAutomatonNodeInstance proxyInstance)
        {
            this.given = proxyInstance;
            // The proxy node gets the parent's metadata, so it is described exactly like the
            // parent.
            this.Initialize(proxy, context, parentnode.Metadata);
        }

        protected override IAutomatonPinFactory CreatePinFactory(Node node)
        {
            var factory = new AutomatonPinFactory();
            factory.SetNode(node);
            return factory;
        }

        protected override INodeInstance CreateNodeInstance(INodeMetadata metadata)
        {
            INodeInstance created = this.given != null ? this.given : metadata.NodeBuilder.CreateNode(metadata, this);
            var auto = created as INodeInstance<IAutomatonNodeContainer>;
            // Handed-in and built instances both get the container here; for AutomatonDelegateNode
            // this is the point where its function runs and creates the pins.
            if (auto != null) auto.AssignContainer(this);
            return created;
        }

        public GenericDataSourcePin<T> CreateSource<T>(String name)
        {
            return this.PinFactory.CreateSource<T>(name);
        }

        public GenericDataSinkPin<T> CreateSink<T>(String name, T defaultvalue)
        {
            var pin = this.PinFactory.CreateSink<T>(name);
            // The given default is applied to the new sink; the overload below leaves the default
            // unset.
            pin.SetDefault(defaultvalue);
            return pin;
        }

        public GenericDataSinkPin<T> CreateSink<T>(String name)
        {
            return this.PinFactory.CreateSink<T>(name);
        }
    }
}
