using FlareTic.API.Graph;
using System;
using System.Linq;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// Implements patch selection
    /// </summary>
    public static class PatchModelExtensions
    {
        /// <summary>
        /// Checks if only links are selected
        /// </summary>
        public static bool LinksOnly(this PatchSelection selection)
        {
            // Both LinksOnly and NodesOnly return false for an empty selection and for a selection
            // holding both nodes and links.
            return selection.SelectedNodes.Count() == 0 && selection.SelectedLinks.Count() > 0;
        }

        /// <summary>
        /// Checks if only nodes are selected
        /// </summary>
        public static bool NodesOnly(this PatchSelection selection)
        {
            return selection.SelectedNodes.Count() > 0 && selection.SelectedLinks.Count() == 0;
        }
    }
}
