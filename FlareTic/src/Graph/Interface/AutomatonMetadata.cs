/*
 * Declares an attribute for automaton nodes, carrying a MustEvaluate flag, and the node metadata
 * built from it. Initialize stores the builder and copies the attribute's name, category,
 * subcategory, system name and flag. It also always sets the patch type to AutomatonPatch,
 * whatever the attribute says.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph.Model;

namespace FlareTic.Graph.Interface
{
    public class AutomatonNodeAttribute : NodeAttribute
    {
        private bool mustevaluate;
        public bool MustEvaluate
        {
            get { return mustevaluate; }
            set { this.mustevaluate = value; }
        }
    }

    public class AutomatonNodeMetadata : AbstractNodeMetadata
    {
        private bool mustevaluate;
        public bool MustEvaluate
        {
            get { return mustevaluate; }
            set { this.mustevaluate = value; }
        }

        public void Initialize(INodeBuilder builder, AutomatonNodeAttribute attribute)
        {
            this.NodeBuilder = builder;
            this.Name = attribute.Name;
            this.Category = attribute.Category;
            this.SubCategory = attribute.SubCategory;
            this.SystemName = attribute.SystemName;
            this.MustEvaluate = attribute.MustEvaluate;
            this.PatchType = typeof(AutomatonPatch);
        }
    }
}
