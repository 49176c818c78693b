/*
 * Creates node objects through Autofac by opening a child lifetime scope under the scope given at
 * construction. That child scope registers the requested type and the node container, so the
 * type's constructor can receive the container through any interface the container implements.
 */
using System;

using Autofac;
using FlareTic.API;

namespace FlareTic.App.Bootstrapper
{
    public class NodeInstanceProvider : FlareTic.Core.INodeInstanceProvider
    {
        ILifetimeScope parentscope;
        ILifetimeScope currentscope;

        public NodeInstanceProvider(ILifetimeScope scope)
        {
            this.parentscope = scope;
        }

        

        void SetChildScope (ContainerBuilder cb, INodeContainer container, Type t) {
            cb.RegisterType (t).AsSelf();
            cb.RegisterInstance (container).AsImplementedInterfaces();
        }

        /// <summary>
        /// currentscope is replaced on every call, so it only refers to the scope of the latest
        /// request; the other overload's (T) cast throws if t is not assignable to T.
        /// </summary>
        public T GetInstance<T> (INodeContainer container) {
            this.currentscope = this.parentscope.BeginLifetimeScope (cb => {
                this.SetChildScope (cb, container, typeof(T));
            });
            return this.currentscope.Resolve<T> ();
        }

        public T GetInstance<T> (System.Type t, INodeContainer container) {
            this.currentscope = this.parentscope.BeginLifetimeScope (cb => {
                this.SetChildScope (cb, container, t);
            });
            return (T) this.currentscope.Resolve (t);
        }
    
    
    }
}
