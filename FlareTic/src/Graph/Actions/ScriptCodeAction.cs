/*
 * Replaces the code of a script node, addressed by patch and node id. It is set up either from a
 * node and code text, or from a /code message holding patch id, node id and code in the order
 * GetNetworkMessage writes them.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.OSC;
using FlareTic.Graph.Model;
using System;
using System.Linq;

namespace FlareTic.Graph.Actions
{
    public class ScriptCodeAction : IPatchAction
    {
        private Guid patchid;
        private Guid nodeid;
        private string code;


        public void Initialize(FlareTic.Core.Model.Graph.Node node, string code )
        {
            patchid = node.ParentPatch.Id;
            nodeid = node.Id;
            this.code = code;
        }

        /// <summary>
        /// The node's instance must implement IScriptNodeInstance, or the cast throws
        /// InvalidCastException. Lookups are not checked for null here.
        /// </summary>
        public void Apply(Project p)
        {
            var patch = p.FindPatch(patchid);
            var node = patch.FindNode(nodeid);

            ((IScriptNodeInstance)node.NodeInstance).Code = code;
        }

        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/code");
            msg.Append(patchid.ToString());
            msg.Append(nodeid.ToString());
            msg.Append(code);
            return msg;
        }

        public void Initialize(OSCMessage msg)
        {
            patchid = new Guid(msg.Values[0].ToString());
            nodeid = new Guid(msg.Values[1].ToString());
            code = msg.Values[2].ToString();
        }

        public void ReverseAction(Project p)
        {
            //not implemented
        }
    }
}
