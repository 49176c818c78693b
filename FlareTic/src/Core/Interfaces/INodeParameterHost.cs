/*
 * A node parameter that is told which node owns it through SetNode.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.Interfaces
{
    public interface INodeParameterHost : INodeParameter
    {
        void SetNode(Node parentnode);
    }
}
