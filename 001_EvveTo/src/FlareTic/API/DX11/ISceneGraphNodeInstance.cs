using System;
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
        GenericDataSourcePin<T> CreateSource<T>(String name);
        GenericDataSinkPin<T> CreateSink<T>(String name);
    }
}
