/*
 * Converts a graph node to a flat record that Newtonsoft.Json can serialize, and rebuilds a live
 * node from that record. LoadFrom reads a node's identity, metadata names, position, flags, colour
 * and parameter values from the node and its project. LoadNode works the other way: it resolves
 * the node type by its system name, creates the node in a parent patch, and then restores script
 * code and state files from a file system. Those files are keyed by a separate node id. Parameters
 * are applied between two possible state-loading points, so the order of steps inside LoadNode
 * matters.
 */
using System;
using System.Linq;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Common;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using Newtonsoft.Json;
using SharpDX;

namespace FlareTic.Core.Persister
{
    [JsonObject(Id = "Node")]
    public class JsonNode 
    {
        /// <summary>
        /// Holds the node's Guid as a string; LoadNode parses it back with new Guid, so it must
        /// stay in a format Guid accepts or loading throws.
        /// </summary>
        string _id;
        string _name;
        string _systemName;
        string _category;
        string _title;
        /// <summary>
        /// Packed RGBA from Color4.ToRgba; on load a value of 0 means no custom colour is applied.
        /// </summary>
        int _backGroundColor;
        /// <summary>
        /// X and Y are narrowed to int from the node's position when captured.
        /// </summary>
        int _x;
        int _y;
        bool _folded;
        bool _isState;
        /// <summary>
        /// One entry per container parameter, in the order the container lists them; LoadNode
        /// applies them in this order.
        /// </summary>
        JsonParameter[] _params;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string SystemName
        {
            get { return _systemName; }
            set { _systemName = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public int BackGroundColor
        {
            get { return _backGroundColor; }
            set { _backGroundColor = value; }
        }

        public int X
        {
            get { return _x; }
            set { _x = value; }
        }

        public int Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public bool Folded
        {
            get { return _folded; }
            set { _folded = value; }
        }

        public bool IsState
        {
            get { return _isState; }
            set { _isState = value; }
        }

        public JsonParameter[] Params
        {
            get { return _params; }
            set { _params = value; }
        }

        public static JsonNode LoadFrom(FlareTic.Graph.Model.Project project, Node node)
        {
            // The checked casts throw OverflowException when a position is outside int range,
            // instead of wrapping to a wrong coordinate.
            return new JsonNode()
            {
                Id = node.Id.ToString(),
                Name = node.Name, 
                SystemName = node.Metadata.SystemName,
                Category = node.Metadata.Category,
                Title = node.NodeContainer.Title.Value,
                X = checked((int)node.PositionX),
                Y = checked((int)node.PositionY),
                Folded = node.Folded,
                IsState = node.IsState,
                BackGroundColor = node.CustomBackGroundColor.ToRgba(),
                Params = node.NodeContainer.Parameters.Select(np =>
                   new JsonParameter()
                   {
                        Value = np.Persist,
                        Exposed = project.IsExposed(np),
                        Name = np.Name
                   }).ToArray()
            };
        }

        /// <summary>
        /// Copies every field, and copies each parameter through JsonParameter.Clone, so the copy
        /// shares no array with this record but loses each parameter's exposed flag.
        /// </summary>
        public JsonNode Clone()
        {
            return new JsonNode()
            {
                BackGroundColor = BackGroundColor,
                Category = Category,
                Folded = Folded,
                Id = Id,
                IsState = IsState,
                Name = Name,
                Params = Params.Select(p => p.Clone()).ToArray(),
                SystemName = SystemName,
                Title = Title,
                X = X,
                Y = Y
            };
    
        }

        /// <summary>
        /// Returns null, after logging an error, when no metadata matches SystemName; callers must
        /// handle that case. The node keeps the stored Id, while nodeid is used only to name the
        /// script and state files.
        /// </summary>
        public Node LoadNode(AbstractPatch parentpatch, FlareTic.Graph.Model.Project project, IFlareContext context, IFileSystem fs, Guid nodeid)
        {
            Node rnode = new Node(Name, X, Y, new Guid(Id));
            INodeMetadata metadata = project.NodeLister.FindBySystemName(SystemName);

            if (metadata == null)
            {
                project.Context.LogConsole.Log(eNotificationSeverity.Error, "Can't find Node: " + SystemName);
                return null;
            }
            else
            {
                // The node must be created in the patch before the container, script, instance and
                // persistable parts are touched below.
                parentpatch.CreateNode(metadata, rnode);
            }

            // Skipping 0 keeps the default background for nodes that never had a colour stored.
            if (BackGroundColor != 0)
            {
                rnode.NodeContainer.SetBackGroundColor(new Color4(BackGroundColor));
            }

            string codefile;

            if (rnode.IsScript)
            {
                // For a script node with extension ".cs", the code is read from "<nodeid>.cs"; a
                // missing file leaves the node's default code.
                codefile = nodeid.ToString() + rnode.AsScript.Extension;
                if (fs.Exists(codefile))
                {
                    rnode.AsScript.Code = fs.LoadText(codefile);
                }
            }

            if (rnode.NodeInstance is IBinaryPersistableNodeInstance)
            {
                var nodeInstance = (IBinaryPersistableNodeInstance)rnode.NodeInstance;
                // Binary instance state lives under the state folder as "<nodeid>.bin" and is
                // loaded before any parameter is set.
                string nodeInstanceStateFile = "state\\" + nodeid.ToString() + ".bin";
                if (fs.Exists(nodeInstanceStateFile))
                {
                    nodeInstance.LoadObject(fs.LoadBytes(nodeInstanceStateFile));
                }
            }

            //Not if it has PostAssign 
            if (rnode.IsPersistable && !rnode.AsPersistable.PostAssign)
            {
                // Text state is loaded here, before parameters, for ordinary persistable nodes;
                // nodes flagged PostAssign load the same file after the parameter loop instead.
                string statefile = "state\\" + nodeid.ToString() + ".state";
                if (fs.Exists(statefile))
                {
                    rnode.AsPersistable.LoadObject(fs.LoadText(statefile));
                }
            }

            foreach (var np in Params)
            {
                // A delayed-parameter node receives each name, value and exposed flag in one call,
                // bypassing the container and project exposure.
                if (rnode.NodeInstance is IDelayedParamNodeInstance)
                {
                    //to the weird parameter handling (FileDialog) 
                    //we have to hook directly on them and deliver
                    //the persist data of them in one step
                    var del = rnode.NodeInstance as IDelayedParamNodeInstance;
                    del.SetParameter(np.Name, np.Value, np.Exposed);
                }
                else
                {
                    if (np.Exposed)
                    {
                        // Exposure is registered with the project before the value is set, using
                        // the container's parameter looked up by name.
                        project.ExposeParameter(rnode, rnode.NodeContainer.GetParameter(np.Name), true);
                    }

                    rnode.NodeContainer.SetParameter(np.Name, np.Value);
                }
            }

            if (rnode.IsPersistable && rnode.AsPersistable.PostAssign)
            {
                // Same file as the earlier state load, read only when PostAssign is set, so it is
                // applied on top of the parameter values.
                string statefile = "state\\" + nodeid.ToString() + ".state";
                if (fs.Exists(statefile))
                {
                    rnode.AsPersistable.LoadObject(fs.LoadText(statefile));
                }
            }

            // Folded is applied last, after all content has been restored.
            rnode.Folded = Folded;

            return rnode;
        }
    }
}
