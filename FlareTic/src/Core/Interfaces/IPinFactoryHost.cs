/*
 * Something that is handed its owning node through SetNode.
 */
using FlareTic.Core.Model.Graph;
using FlareTic.Core.NodeInstancing;

namespace FlareTic.Core.Interfaces
{
    public interface IPinFactoryHost
    {
        void SetNode(Node node);
    }
}
