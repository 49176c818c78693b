using System;

namespace FlareTic.API
{
    public interface INodeInstance : IDisposable
    {
    }

    /// <summary>
    /// A node instance that receives the container it lives in.
    /// </summary>
    public interface INodeInstance<T> : INodeInstance
    {
        void AssignContainer(T container);
    }
}
