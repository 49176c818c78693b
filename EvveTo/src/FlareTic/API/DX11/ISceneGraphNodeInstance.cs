using System;
using FlareTic.API.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;

namespace FlareTic.API.DX11
{
    /// <summary>
    /// A node of a scene-graph patch: evaluated once a frame, after the nodes it reads from.
    /// </summary>
    public interface ISceneGraphNodeInstance : INodeInstance<ISceneGraphNodeContainer>
    {
        void Evaluate();
    }

    /// <summary>
    /// What a scene-graph node sees of its container: typed data pins and parameters.
    /// </summary>
    public interface ISceneGraphNodeContainer : INodeContainer<IAutomatonPinFactory>
    {
        /// <summary>
        /// The metadata the node was created from, set before the node receives the container.
        /// </summary>
        INodeMetadata Metadata { get; }
        GenericDataSourcePin<T> CreateSource<T>(String name);
        GenericDataSinkPin<T> CreateSink<T>(String name);
    }
}
