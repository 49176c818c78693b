using FlareTic;
using FlareTic.API.Graph;
using FlareTic.Core;
using FlareTic.Core.Model.Graph;
using System;
using System.Collections.Generic;
using System.Linq;
using SharpDX;

namespace FlareTic.Core.Model.Graph
{
    /// <summary>
    /// Implements a patch selection
    /// </summary>
    public class PatchSelection
    {
        readonly AbstractPatch patch;

        /// <summary>
        /// Stores selectedchanged event
        /// </summary>
        public event EventHandler<PatchSelection> SelectionChanged;

        List<INode> selectednodes = new List<INode>();
        List<ILink> selectedlinks = new List<ILink>();

        /// <summary>
        /// Returns the selected nodes
        /// </summary>
        public IEnumerable<INode> SelectedNodes
        {
            get
            {
                // Returns the live list, not a copy. The select-all methods replace the list, so
                // an enumerable held from before no longer tracks the selection.
                return selectednodes;
            }
        }

        /// <summary>
        /// Returns the selected links
        /// </summary>
        public IEnumerable<ILink> SelectedLinks
        {
            get
            {
                return selectedlinks;
            }
        }

        private void RaiseSelectionChanged()
        {
            // Hover mirrors the selection on every node in the patch. Each entry of patch.Nodes
            // must be a Node, or the cast throws.
            foreach(Node node in patch.Nodes)
            {
                node.Hover = selectednodes.Contains(node);
            }
            if (SelectionChanged != null)
            {
                // The sender is the patch, not this selection; the selection is passed as the
                // event argument.
                SelectionChanged(patch, this);
            }
        }

        /// <summary>
        /// Initializes a patch selection with a patch
        /// </summary>
        /// <param name="patch">The patch to select in</param>
        public PatchSelection(AbstractPatch patch)
        {
            if (patch == null)
            {
                throw new ArgumentNullException("patch");
            }
            this.patch = patch;
        }

        /// <summary>
        /// Does not raise by default, so the Select overloads can clear and refill while raising
        /// only once.
        /// </summary>
        private void Clear(bool raise = false)
        {
            selectednodes.Clear();
            selectedlinks.Clear();

            if (raise)
            {
                RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Clear all selections
        /// </summary>
        public void ClearSelection()
        {
            Clear(raise:true);
        }

        /// <summary>
        /// Selects all nodes and links
        /// </summary>
        public void SelectAll()
        {
            // Copies the patch's collections, so nodes or links added later are not selected.
            selectednodes = new List<INode>(patch.Nodes);
            selectedlinks = new List<ILink>(patch.Links);

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Selects only nodes
        /// </summary>
        public void SelectAllNodes()
        {
            selectednodes = new List<INode>(patch.Nodes);
            selectedlinks.Clear();

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Selects only links
        /// </summary>
        public void SelectAllLinks()
        {
            selectednodes.Clear();
            selectedlinks = new List<ILink>(patch.Links);

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Selects nodes
        /// </summary>
        /// <param name="nodes">Nodes to select</param>
        public void Select(IEnumerable<Node> nodes)
        {
            // Node and Link sequences reach the INode/ILink overload through covariance.
            Select(nodes, null);
        }

        /// <summary>
        /// Selects links
        /// </summary>
        /// <param name="links">Links to select</param>
        public void Select(IEnumerable<Link> links)
        {
            Select(null, links);
        }

        /// <summary>
        /// Selects nodes and links
        /// </summary>
        /// <param name="nodes">Nodes to select</param>
        /// <param name="links">Links to select</param>
        public void Select(IEnumerable<INode> nodes, IEnumerable<ILink> links)
        {
            // Replaces the selection rather than adding to it. Duplicates in the input are kept,
            // and passing null for both arguments just clears and raises.
            Clear();
            if (nodes != null)
            {
                selectednodes.AddRange(nodes);
            }

            if (links != null)
            {
                selectedlinks.AddRange(links);
            }

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Selects a single node
        /// </summary>
        /// <param name="node">Node to select</param>
        public void Select(INode node)
        {
            Clear();
            selectednodes.Add(node);

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Selects a single link
        /// </summary>
        /// <param name="link">Link to select</param>
        public void Select(ILink link)
        {
            Clear();
            selectedlinks.Add(link);

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Deselect nodes
        /// </summary>
        /// <param name="node">Node to deselect</param>
        public void UnSelect(INode node)
        {
            // Affects nodes only, and raises even when the node was not selected.
            selectednodes.Remove(node);
            RaiseSelectionChanged();
        }

        /// <summary>
        /// Toggles the selection of a node
        /// </summary>
        /// <param name="node">Node to toggle</param>
        public void ToggleSelection(INode node)
        {
            // Remove drops only the first occurrence, so a node added twice through Select stays
            // selected after one toggle.
            if (selectednodes.Contains(node))
            {
                selectednodes.Remove(node);
            }
            else
            {
                selectednodes.Add(node);
            }

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Toggles the selection of a link
        /// </summary>
        /// <param name="link">Link to toggle</param>
        public void ToggleSelection(ILink link)
        {
            if (selectedlinks.Contains(link))
            {
                selectedlinks.Remove(link);
            }
            else
            {
                selectedlinks.Add(link);
            }

            RaiseSelectionChanged();
        }

        /// <summary>
        /// Bounds the selected nodes, if none returns empty
        /// </summary>
        public RectangleF SelectionBounds
        {
            get
            {
                // With no nodes selected the result is RectangleF.Empty. Every selected node must
                // be a Node for the cast to succeed.
                RectangleF res = RectangleF.Empty;
                bool first = true;
                foreach (var node in selectednodes)
                {
                    if (first)
                    {
                        res = ((Node)node).GetNodeRect();
                        first = false;
                    }
                    else
                    {
                        res = RectangleF.Union(res, ((Node)node).GetNodeRect());
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Applies an action to each selected node
        /// </summary>
        /// <param name="action">Action to apply</param>
        public void ApplyToNodes(Action<INode> action)
        {
            // The action must not change the selection, because List.ForEach throws
            // InvalidOperationException if the list is modified.
            selectednodes.ForEach(n => 
            {
                action(n);
            });
        }

        /// <summary>
        /// Applies an action to each selected link
        /// </summary>
        /// <param name="action">Action to apply</param>
        public void ApplyToLinks(Action<ILink> action)
        {
            selectedlinks.ForEach(l =>
            {
                action(l);
            });
        }

        /// <summary>
        /// Applies only to the selected node
        /// </summary>
        /// <param name="action">Action to apply</param>
        public void ApplyIfSingle(Action<INode> action)
        {
            // Does nothing when zero or several nodes are selected.
            if (selectednodes.Count == 1)
            {
                action(selectednodes[0]);
            }
        }

        /// <summary>
        /// Clones a patch selction
        /// </summary>
        /// <param name="ps">Selection to clone</param>
        public static PatchSelection Clone(PatchSelection ps)
        {
            // Copies both lists but shares the patch; SelectionChanged handlers are not copied.
            return new PatchSelection(ps.patch)
            {
                selectednodes = new List<INode>(ps.SelectedNodes),
                selectedlinks = new List<ILink>(ps.selectedlinks)
            };
        }
    }
}
