/*
 * Lets a node receive a factory that builds its Action from an automaton node container.
 */
using System;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.Nodes.Automaton
{
    public interface IAutomatonDelegateNode
    {
        void AssignFunc(Func<IAutomatonNodeContainer, Action> createaction);
    }
}
