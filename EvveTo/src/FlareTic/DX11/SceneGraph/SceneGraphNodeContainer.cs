/*
 * Wraps one scene-graph node instance inside a patch and gives it the means to make pins.
 * CreateNodeInstance records the metadata, builds the instance through the metadata's node builder
 * and, for an ISceneGraphNodeInstance, calls AssignContainer so the instance creates its pins
 * through CreateSource and CreateSink. Reset and Evaluate toggle the Evaluated flag that the patch
 * evaluator reads.
 */
using System;
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.API.Graph;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;

namespace FlareTic.DX11.SceneGraph
{
    /// <summary>
    /// Holds a scene-graph node: its data pins, its parameters and its instance.
    /// </summary>
    public class SceneGraphNodeContainer : AbstractNodeContainer<IAutomatonPinFactory>, ISceneGraphNodeContainer
    {
        public bool Evaluated { get; private set; }

        public INodeMetadata Metadata { get; private set; }

        public void Reset()
        {
            this.Evaluated = false;
        }

        public void Evaluate()
        {
            // The flag is set before the instance runs, so an instance that is not an
            // ISceneGraphNodeInstance still counts as evaluated.
            this.Evaluated = true;
            var sg = this.instance as ISceneGraphNodeInstance;
            if (sg != null) sg.Evaluate();
        }

        protected override IAutomatonPinFactory CreatePinFactory(Node node)
        {
            var factory = new AutomatonPinFactory();
            factory.SetNode(node);
            return factory;
        }

        protected override INodeInstance CreateNodeInstance(INodeMetadata metadata)
        {
            this.Metadata = metadata;
            var created = metadata.NodeBuilder.CreateNode(metadata, this);
            var sg = created as ISceneGraphNodeInstance;
            // AssignContainer creates pins through PinFactory, so the pin factory must already
            // exist when this runs.
            if (sg != null) sg.AssignContainer(this);
            return created;
        }

        public GenericDataSourcePin<T> CreateSource<T>(String name)
        {
            return this.PinFactory.CreateSource<T>(name);
        }

        public GenericDataSinkPin<T> CreateSink<T>(String name)
        {
            return this.PinFactory.CreateSink<T>(name);
        }
    }
}
