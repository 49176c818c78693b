/*
 * Looks up node metadata by its system name.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.NodeListers
{
    public interface IGlobalNodeLister
    {
        INodeMetadata FindBySystemName(string systemname);
    }
}
