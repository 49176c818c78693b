/*
 * Gives a proxy its real instance of type T; a proxy or instance of another type throws
 * InvalidCastException.
 */
using FlareTic.API;

namespace FlareTic.Graph.Model
{
    public class ProxyNodeAssigner<T> : INodeAssigner where T: INodeInstance
    {
        public void AssignProxy(object proxy,INodeInstance real)
        {
            ((IProxyNodeInstance<T>)proxy).AssignInstance((T)real);
        }
    }
}
