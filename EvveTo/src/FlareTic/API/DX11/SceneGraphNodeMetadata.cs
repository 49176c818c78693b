/*
 * Describes a scene-graph node type for a node builder, filled in from its attribute.
 */
using FlareTic.API.Graph;
using FlareTic.Graph.Model.DX11;

namespace FlareTic.API.DX11
{
    public class SceneGraphNodeMetadata : AbstractNodeMetadata
    {
        /// <summary>
        /// Copies the attribute's names and sets the patch type to SceneGraphPatch, so the node
        /// belongs in scene-graph patches.
        /// </summary>
        public void Initialize(INodeBuilder builder, SceneGraphNodeAttribute attribute)
        {
            this.NodeBuilder = builder;
            this.Name = attribute.Name;
            this.Category = attribute.Category;
            this.SubCategory = attribute.SubCategory;
            this.SystemName = attribute.SystemName;
            this.PatchType = typeof(SceneGraphPatch);
        }
    }
}
