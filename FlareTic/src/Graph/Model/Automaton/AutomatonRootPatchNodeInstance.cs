/*
 * Updates the root patch's exposed parameters on each Evaluate and collects those whose Update
 * reported a change.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SharpDX;
using FlareTic.API;

using FlareTic.Graph.Interface;

namespace FlareTic.Graph.Model.Automaton
{
    public class AutomatonRootPatchNodeInstance : IAutomatonNodeInstance
    {
        private List<IExposedParameter> exposeddata = new List<IExposedParameter>();
        private List<INodeParameter> exposed = new List<INodeParameter>();

        /// <summary>
        /// For example, with three entries where only the second's Update returns true, Changed
        /// holds just that one afterwards.
        /// </summary>
        public List<IExposedParameter> Changed = new List<IExposedParameter>();

        public void Evaluate()
        {
            // Cleared first, so Changed holds only the latest pass.
            Changed.Clear();
            foreach (var e in exposeddata)
                if (e.Update())
                {
                    // collect changed
                    Changed.Add(e);
                }
        }

        private IAutomatonNodeContainer container;

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            this.container = container;
        }

        public void Dispose()
        {
        }
    }
}
