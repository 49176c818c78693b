/*
 * Assigns a real node instance to a given proxy object.
 */
using System;
using FlareTic.API;

namespace FlareTic.Graph.Model
{
    public interface INodeAssigner
    {
        void AssignProxy(Object proxy, INodeInstance real);
    }
}
