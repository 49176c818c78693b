/*
 * Maps node instance types to proxy node types found by scanning under an application path, and
 * builds a proxy for a given instance on request. The constructor fills the map once.
 * CanCreateProxy checks it. GetProxyNodeInstance creates the proxy and hands it, with the
 * instance, to a ProxyNodeAssigner closed over the instance's type.
 */
using System;
using System.Collections.Generic;
using FlareTic.Core.Reflection;
using FlareTic.Graph.Interface;
using FlareTic.API;
using FlareTic.Graph.Model;

namespace FlareTic.Core.Engine.ProxyNodes
{
    /// <summary>
    /// Manages proxy nodes
    /// </summary>
    public class ProxyNodeManager
    {
        /// <summary>
        /// Keyed by the node type named in each ProxyNodeAttribute; the value is the type that
        /// carries that attribute.
        /// </summary>
        Dictionary<Type, Type> proxytypes;
        TypeLoader<IAutomatonNodeInstance, ProxyNodeAttribute> proxyscan;

        public ProxyNodeManager(string apppath)
        {
            proxytypes = new Dictionary<Type, Type>();

            proxyscan = new TypeLoader<IAutomatonNodeInstance, ProxyNodeAttribute>(apppath);
            // Subscribed before Scan is called so that types the scan reports reach the map.
            proxyscan.OnTypeFound += proxyscan_OnTypeFound;
            proxyscan.Scan();
        }

        public bool CanCreateProxy(Type t)
        {
            // Exact type match only: a type derived from a registered node type is not found.
            return proxytypes.ContainsKey(t);
        }

        void proxyscan_OnTypeFound(Type t, ProxyNodeAttribute attribute)
        {
            // Dictionary.Add throws if two proxy types name the same node type.
            proxytypes.Add(attribute.NodeType, t);
        }

        public INodeInstance GetProxyNodeInstance(INodeInstance instance)
        {
            Type t = instance.GetType();
            // The indexer throws KeyNotFoundException when no proxy is registered, so check
            // CanCreateProxy first.
            Type proxyt = proxytypes[t];
            // Activator needs a parameterless constructor on the proxy type.
            INodeInstance proxyinstance = (INodeInstance)Activator.CreateInstance(proxyt);

            Type assignergenerictype, assignert;
            INodeAssigner assigner;

            assignergenerictype = typeof(ProxyNodeAssigner<>);
            // Closed over the runtime type of the instance, which is the same key used for the
            // lookup above.
            assignert = assignergenerictype.MakeGenericType(t);
            assigner = (INodeAssigner)Activator.CreateInstance(assignert);

            assigner.AssignProxy(proxyinstance, instance);

            return proxyinstance;
        }


    }
}
