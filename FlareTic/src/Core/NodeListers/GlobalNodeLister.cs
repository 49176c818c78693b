/*
 * Merges node metadata from several registries into one catalogue, indexed both by patch type and
 * by lower-cased system name. Scan asks each registry to scan, feeds its nodes to Register, and
 * then sorts each per-patch list by name and category. The lookup methods return entries only
 * after Scan has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlareTic.API.Graph;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core.NodeListers
{
    public class GlobalNodeLister : IGlobalNodeLister
    {
        private IEnumerable<INodeLister> registries;

        public IEnumerable<Type> PatchTypes
        {
            // Projected lazily from the dictionary on each enumeration, so it reflects the patch
            // types registered at that time.
            get { return nodesperpatch.Select(kvp => kvp.Key); }
        }

        private Dictionary<Type, List<INodeMetadata>> nodesperpatch = new Dictionary<Type, List<INodeMetadata>>();

        private Dictionary<string, INodeMetadata> systemnames = new Dictionary<string, INodeMetadata>();

        public GlobalNodeLister(IEnumerable<INodeLister> registries)
        {
            this.registries = registries;
        }

        public void Scan()
        {
            foreach (var registry in this.registries)
            {
                registry.Scan();
                this.Register(registry.Nodes);
            }

            //sort 
            foreach (var list in this.nodesperpatch.Values)
            {
                list.Sort(new NodeComparer());
            }
        }

        private void Register(IEnumerable<INodeMetadata> nodelist)
        {
            List<INodeMetadata> patchnodes = null;

            foreach (var node in nodelist)
            {
                // System names are stored lower-cased so that FindBySystemName is
                // case-insensitive; Dictionary.Add throws if two nodes share a name, including
                // names that differ only in case.
                this.systemnames.Add(node.SystemName.ToLower(),node);

                //add per patch key
                if (!this.nodesperpatch.ContainsKey(node.PatchType))
                {
                    patchnodes = new List<INodeMetadata>();
                    this.nodesperpatch.Add(node.PatchType, patchnodes);
                }
                else
                {
                    patchnodes = this.nodesperpatch[node.PatchType];
                }

                //add to list if not there
                if (!patchnodes.Contains(node))
                {
                    patchnodes.Add(node);
                }
            }
        }

        public List<INodeMetadata> GetNodeList<T>() where T : AbstractPatch
        {
            return GetNodeList(typeof(T));
        }

        public List<INodeMetadata> GetNodeList(Type patchtype)
        {
            if (this.nodesperpatch.ContainsKey(patchtype))
            {
                // Returns the stored list itself, so a caller that changes it changes the
                // catalogue; unknown patch types get a fresh empty list rather than null.
                return this.nodesperpatch[patchtype];
            }
            else
            {
                return new List<INodeMetadata>();
            }
        }

        public INodeMetadata FindBySystemName(string systemname)
        {
            if (this.systemnames.ContainsKey(systemname.ToLower()))
            {
                return this.systemnames[systemname.ToLower()];
            }
            else
            {
                return null;
            }
        }

        class NodeComparer : IComparer<INodeMetadata>
        {
            public int Compare(INodeMetadata x, INodeMetadata y)
            {
                // Orders by Name first and uses Category only to break ties, so two nodes named
                // Blur are ordered by their category.
                int comp = x.Name.CompareTo(y.Name);

                if (comp == 0)
                {
                    comp = x.Category.CompareTo(y.Category);
                }

                return comp;
            }
        }
   }
}
