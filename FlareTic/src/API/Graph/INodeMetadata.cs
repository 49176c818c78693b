/*
 * Names a kind of node and pairs it with the builder that creates its instance;
 * AbstractNodeMetadata lets each field be set on its own, and NodeAttribute carries the same
 * naming on a node class.
 */
using System;
using FlareTic.API;

namespace FlareTic.API.Graph
{
    public interface INodeMetadata
    {
        string Name { get; }
        string Category { get; }
        string SystemName { get; }
        Type PatchType { get; }
        INodeBuilder NodeBuilder { get; }
    }

    /// <summary>
    /// Creates the instance behind a node, in the container the patch made for it.
    /// </summary>
    public interface INodeBuilder
    {
        INodeInstance CreateNode(INodeMetadata nodemetadata, INodeContainer container);
    }

    public abstract class AbstractNodeMetadata : INodeMetadata
    {
        public string Name { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// SubCategory is not in INodeMetadata, so code holding only the interface can't read it.
        /// </summary>
        public string SubCategory { get; set; }
        public string SystemName { get; set; }
        public Type PatchType { get; set; }
        public INodeBuilder NodeBuilder { get; set; }
    }

    /// <summary>
    /// Inherited = false: a subclass of a marked class doesn't carry the attribute, so each node
    /// class must be marked itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class NodeAttribute : Attribute
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public string SystemName { get; set; }
        public bool ShowInList { get; set; }
    }
}
