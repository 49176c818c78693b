/*
 * Returns an instance typed as T for a node container; the second overload also takes a runtime
 * Type.
 */
using System;
using FlareTic.API;
using FlareTic.Core.Interfaces;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;

namespace FlareTic.Core
{
    public interface INodeInstanceProvider
    {
        T GetInstance<T>(INodeContainer container);
        T GetInstance<T>(Type t, INodeContainer container);
    }
}
