/*
 * Sets one node parameter, addressed by patch id, node id and parameter name. Built locally from a
 * node and parameter, it is serialized as /nodeparam with the parameter's Persist value as its
 * fourth argument. Built from such a message, it keeps the message so Apply can use that fourth
 * value. Apply reads the stored message and GetNetworkMessage reads the parameter object, so each
 * pairs with a different Initialize overload.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.OSC;
using FlareTic.Graph.Model;
using System;
using System.Linq;

namespace FlareTic.Graph.Actions
{
    public class NodeParameterAction : IPatchAction
    {
        private Guid patchid;
        private Guid nodeid;
        private string name;

        /// <summary>
        /// Set only by the local Initialize overload; GetNetworkMessage reads it.
        /// </summary>
        private INodeParameter nodeparam;
        /// <summary>
        /// Set only by the message overload; Apply reads its fourth value.
        /// </summary>
        private OSCMessage data;

        public void Initialize(FlareTic.Core.Model.Graph.Node n, INodeParameter p)
        {
            patchid = n.ParentPatch.Id;
            nodeid = n.Id;
            name = p.Name;
            
            nodeparam = p;
        }

        /// <summary>
        /// Returns without change when the patch, node or parameter is not found.
        /// </summary>
        public void Apply(Project p)
        {
            var patch = p.FindPatch(patchid);
            if (patch != null)
            {
                var node = patch.FindNode(nodeid);
                if (node == null)
                    return;
                var param = node.NodeContainer.GetParameter(name);
                if (param != null)
                {
                    // The fourth message value, the persisted form written by GetNetworkMessage,
                    // is applied as a string.
                    param.SetValueAsString(data.Values[3].ToString());
                }
            }
        }

        public OSCMessage GetNetworkMessage()
        {
            OSCMessage msg = new OSCMessage("/nodeparam");
            msg.Append(patchid.ToString());
            msg.Append(nodeid.ToString());
            msg.Append(name);
            msg.Append(nodeparam.Persist);
            return msg;
        }

        public void Initialize(OSCMessage msg)
        {
            patchid = new Guid(msg.Values[0].ToString());
            nodeid = new Guid(msg.Values[1].ToString());
            name = msg.Values[2].ToString();

            data = msg;
        }

        public void ReverseAction(Project p)
        {
           //not implemented
        }
    }


}
