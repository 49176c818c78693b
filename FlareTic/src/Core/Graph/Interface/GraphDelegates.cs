/*
 * Callback signatures for graph events on links, nodes and patches, including a patch node added
 * with its control and script code set on a node.
 */
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.Graph.Interface
{
    public delegate void LinkActionDelegate(Link link);
    public delegate void NodeActionDelegate(Node node);
    public delegate void PatchActionDelegate(IInternalPatch patch);
    public delegate void PatchAddedDelegate(Node node, IPatchNodeInstance control);
    public delegate void ScriptActionDelegate(Node node, string code);
}
