/*
 * Contract for a node catalogue that lists node metadata, has a Scan step, and returns instances
 * of T for a given container, either directly or looked up by system name.
 */
using System.Collections.Generic;
using FlareTic.API.Graph;
using FlareTic.API;

namespace FlareTic.Core.NodeListers
{
    public interface INodeLister
    {
        List<INodeMetadata> Nodes { get; }
        T GetInstance<T>(INodeContainer container);
        T GetBySystemName<T>(string systemname, INodeContainer container);
        void Scan();
    }
}
