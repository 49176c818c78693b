/*
 * Has no state and only an empty constructor; PatchActionsManager takes an instance and stores it.
 */
using FlareTic.Core.OSC;
using FlareTic.API.Graph;
using FlareTic.API;
using FlareTic.Graph.Interface;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Actions
{
    public class NodeOSCCommandsFactory
    {
        public NodeOSCCommandsFactory()
        {}
    }
}
