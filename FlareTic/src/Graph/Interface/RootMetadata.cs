/*
 * Declares the attribute for root patch nodes, with Unique, AlwaysRun and DoNotCollect flags, and
 * the metadata built from it. Initialize stores the builder and copies name, category, system
 * name, AlwaysRun and DoNotCollect, then sets the patch type to RootPatch. SubCategory is not
 * copied from the attribute.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph.Model.Root;

namespace FlareTic.Graph.Interface
{
    public class RootPatchNodeAttribute : NodeAttribute
    {
        /// <summary>
        /// Unique lives only on the attribute; RootNodeMetadata has no matching member, so
        /// Initialize cannot copy it.
        /// </summary>
        private bool unique;
        private bool alwaysrun;
        private bool donotcollect;

        public bool Unique
        {
            get { return unique; }
            set { this.unique = value; }
        }

        public bool AlwaysRun
        {
            get { return alwaysrun; }
            set { this.alwaysrun = value; }
        }

        public bool DoNotCollect
        {
            get { return donotcollect; }
            set { this.donotcollect = value; }
        }

    }

    public class RootNodeMetadata : AbstractNodeMetadata
    {

        private bool alwaysrun;
        private bool donotcollect;
        public bool AlwaysRun
        {
            get { return alwaysrun; }
            set { this.alwaysrun = value; }
        }

        public bool DoNotCollect
        {
            get { return donotcollect; }
            set { this.donotcollect = value; }
        }

        public void Initialize(INodeBuilder builder, RootPatchNodeAttribute attribute)
        {
            this.NodeBuilder = builder;
            this.Name = attribute.Name;
            this.Category = attribute.Category;
            this.AlwaysRun = attribute.AlwaysRun;
            this.SystemName = attribute.SystemName;
            this.PatchType = typeof(FlareTic.Graph.Model.Root.RootPatch);
            this.DoNotCollect = attribute.DoNotCollect;

        }

    }
}
