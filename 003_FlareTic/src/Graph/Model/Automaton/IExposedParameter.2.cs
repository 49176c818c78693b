using System;
using FlareTic.Core.Model.Graph;
using FlareTic.API;

namespace FlareTic.Graph.Model.Automaton
{
    public interface IExposedParameter
    {
        // true if changed
        Boolean Update();

        Node Node { get; }

        INodeParameter RawParameter { get; }

        /// <summary>
        /// Read-only connection state, separate from the change result Update returns.
        /// </summary>
        Boolean IsConnected { get; }
    }
}
