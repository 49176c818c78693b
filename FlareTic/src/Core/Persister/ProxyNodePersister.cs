/*
 * Converts graph nodes to and from flat JSON records for saving a project; a separate record type
 * holds a label's position and caption. LoadFrom captures a live Node as a JsonProxyNode,
 * recording either its state parent or its proxy parent depending on a flag. LoadNode reverses
 * this. A state record only yields a StateNodeInfo, which is registered with the patch. Any other
 * record builds a Node and attaches it as a proxy under an automaton patch. Then it re-exposes and
 * re-applies the saved parameter values.
 */
using System;
using System.Linq;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Engine.Nodes;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using Newtonsoft.Json;
namespace FlareTic.Core.Persister {
    [JsonObject(Id="Label")]
    public class JsonLabel {
        int x;
        int y;
        string caption;
        public int X {
            get => x;
            set => x=value;
        }
        public int Y {
            get => y;
            set => y=value;
        }
        public string Caption {
            get => caption;
            set => caption=value;
        }
    }
    [JsonObject(Id="Node")]
    public class JsonProxyNode {
        /// <summary>
        /// Ids are kept as Guid text and parsed with new Guid in LoadNode, which throws
        /// FormatException on a malformed string.
        /// </summary>
        string parentNodeId;
        string id;
        string name;
        string title;
        int x;
        int y;
        bool folded;
        bool state;
        JsonParameter[] parameters;
        public string ParentNodeId {
            get => parentNodeId;
            set => parentNodeId=value;
        }
        public string Id {
            get => id;
            set => id=value;
        }
        public string Name {
            get => name;
            set => name=value;
        }
        public string Title {
            get => title;
            set => title=value;
        }
        public int X {
            get => x;
            set => x=value;
        }
        public int Y {
            get => y;
            set => y=value;
        }
        public bool Folded {
            get => folded;
            set => folded=value;
        }
        public bool State {
            get => state;
            set => state=value;
        }
        public JsonParameter[] Params {
            get => parameters;
            set => parameters=value;
        }
        /// <summary>
        /// The asstate flag chooses which parent id is stored, and it is saved as State so that
        /// LoadNode later takes the matching branch.
        /// </summary>
        public static JsonProxyNode LoadFrom(Project project,Node node,bool asstate) {
            var jnode=new JsonProxyNode();
            jnode.Id=node.Id.ToString();
            if(asstate) {
                jnode.ParentNodeId=node.StateParent.Id.ToString();
            }
            else {
                jnode.ParentNodeId=node.ProxyParent.Id.ToString();
            }
            jnode.State=asstate;
            jnode.Name=node.Name;
            jnode.Title=node.NodeContainer.Title.Value;
            // A checked conversion throws OverflowException for a position outside the int range
            // instead of silently wrapping.
            jnode.X=checked((int) node.PositionX);
            jnode.Y=checked((int) node.PositionY);
            jnode.Folded=node.Folded;
            // Each container parameter becomes a record holding its name, whether the project
            // currently exposes it, and its Persist value.
            jnode.Params=node.NodeContainer.Parameters.Select(np => new JsonParameter() {Name=np.Name,Exposed=project.IsExposed(np),Value=np.Persist}).ToArray();
            return jnode;
        }
        public Node LoadNode(AbstractPatch parentpatch,Project project,IFlareContext context) {
            // No Node is built for a state record: its info goes to the patch and the method
            // returns null, so callers must allow a null result.
            if(State) {
                var info=new StateNodeInfo();
                info.Id=new Guid(Id);
                info.ParentNodeId=new Guid(ParentNodeId);
                info.X=X;
                info.Y=Y;
                parentpatch.RegisterStateNode(info);
                return null;
            }
            else {
                var node=new Node(Name,X,Y,new Guid(Id));
                // The parent patch must be an AutomatonPatch here; any other type makes this cast
                // throw InvalidCastException.
                var p=(AutomatonPatch)parentpatch;
                // The parent is looked up by its saved id from the root patch, and its proxy is
                // resolved; both are passed to CreateProxyNode.
                var preparent=project.RootPatch.FindNode(ParentNodeId);
                var parent=project.GetProxy(preparent);
                p.CreateProxyNode(node,preparent,parent);
                foreach(JsonParameter param in Params) {
                    if(param.Exposed) {
                        // Exposure is restored before the value is set, so the exposed parameter
                        // then receives the saved value.
                        project.ExposeParameter(node,node.NodeContainer.GetParameter(param.Name),true);
                    }
                    if(node.NodeContainer!=null) {
                        node.NodeContainer.SetParameter(param.Name,param.Value);
                    }
                }
                node.Folded=Folded;
                return node;
            }
        }
    }
}
