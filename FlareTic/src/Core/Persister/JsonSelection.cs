/*
 * Converts a patch selection to a JSON snapshot of nodes and links and applies such a snapshot
 * back into a patch. ForDeletion builds the snapshot from the editable nodes and from the links it
 * is given. ApplyToPatch gives every node a fresh id through ReplaceIds and loads the nodes. It
 * copies script code from source nodes that still exist and shifts each new node by one snap cell.
 * It then recreates the links that are allowed between the new nodes and selects what it added.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


namespace FlareTic.Core.Persister
{
	public class JsonSelection
	{

        /// <summary>
        /// Private properties are still read and written by Newtonsoft because of the JsonProperty
        /// attribute.
        /// </summary>
        [JsonProperty("Nodes")]
		private JsonNode[] Nodes { get;  set; }

        [JsonProperty("Links")]
		private JsonLink[] Links { get; set; }

		public static string Serialize(FlareTic.Graph.Model.Project p, PatchSelection selection)
		{
			JsonSelection selectionout = new JsonSelection
			{
				Nodes = selection.SelectedNodes.Select(node => JsonNode.LoadFrom(p, (Node)node)).ToArray(),
				Links = selection.SelectedLinks.Select(link =>JsonLink.LoadFrom((Link)link)).ToArray()
			};

			return JsonConvert.SerializeObject(selectionout, Formatting.None);
		}

		/// <summary>
		/// Read-only nodes and read-only links are left out. The links come from the caller rather
		/// than from the selection.
		/// </summary>
		public static JsonSelection ForDeletion(FlareTic.Graph.Model.Project p, PatchSelection selection, List<Link> links)
		{
			return new JsonSelection
			{
				Nodes = selection.SelectedNodes.Where(n => !((Node)n).IsReadOnly).Select(node => JsonNode.LoadFrom(p, (Node)node)).ToArray(),
                Links = links.Where(l => !l.IsReadOnly).Select(link => JsonLink.LoadFrom(link)).ToArray()
			};
		}

		/// <summary>
		/// Builds an old-to-new id map from the nodes. A link whose end node is not among the
		/// selection's nodes makes the lookup throw KeyNotFoundException, and duplicate node ids
		/// make Add throw.
		/// </summary>
		public static JsonSelection ReplaceIds(JsonSelection selection)
		{
            Dictionary<Guid, Guid> newguidmap = new Dictionary<Guid, Guid>();
            foreach (var n in selection.Nodes)
            {
                var oldguid = new Guid(n.Id);
                var newguid = Guid.NewGuid();
                newguidmap.Add(oldguid, newguid);
            }

            return new JsonSelection
            {
                Nodes = selection.Nodes.Select(n => {
                    var node = n.Clone();
                    // The new id is set on the clone, not on the input node.
                    node.Id = newguidmap[new Guid(n.Id)].ToString();
                    return node;
                }).ToArray(),
                Links = selection.Links.Select(l => {
                    var link = l.Clone();
                    link.NodeId1 = newguidmap[new Guid(l.NodeId1)].ToString();
                    link.NodeId2 = newguidmap[new Guid(l.NodeId2)].ToString();
                    return link;
                }).ToArray()
            };
		}


		public static JsonSelection LoadFromString(string json)
		{
			return JsonConvert.DeserializeObject<JsonSelection>(json);
		}

        public static void ApplyToPatch(JsonSelection selection, AbstractPatch patch, IFlareContext context, FlareTic.Graph.Model.Project p)
        {
            var nodes = new List<Node>();
            var links = new List<Link>();

            
            // Select keeps order, so newselection.Nodes[i] is the re-identified copy of
            // selection.Nodes[i]; the loop below relies on this pairing.
            var newselection = ReplaceIds(selection);


            //Nodes
            for(int i = 0; i < selection.Nodes.Length; i++)
            {
                var jNode = newselection.Nodes[i];
                            
                var nfs = new WindowsFileSystem(p.CurrentProjectPath);
                // Nodes that fail to load come back as null and are skipped below.
                var newNode = jNode.LoadNode(patch, p, context, nfs, new Guid(jNode.Id));

                //For Expression nodes only
                if (newNode != null && newNode.NodeInstance is IScriptNodeInstance)
                { 
                    var expNewNode = (IScriptNodeInstance)newNode.NodeInstance;

                    // The original snapshot still holds the old id, which is used to find the
                    // source node in the project.
                    var jNodeOriginal = selection.Nodes[i];

                    // A source node that was removed (a cut) leaves the copy with its own code.
                    var originalNode = p.FindNode(new Guid(jNodeOriginal.Id));
                    if (originalNode != null)
                    {
                        var expOriginalNode = originalNode.NodeInstance as IScriptNodeInstance;

                        expNewNode.Code = expOriginalNode.Code;
                    }
                }

                if (newNode != null)
                {
                    newNode.NodeContainer.SetTitle(jNode.Title);
                    // The copy is shifted by one snap cell on each axis from the position it was
                    // saved with.
                    newNode.Move(patch.Snap.CellSize, patch.Snap.CellSize);
                    nodes.Add(newNode);
                }
                
            }

            //Links
            foreach (JsonLink jLink in newselection.Links)
            {
                // Link ids were rewritten by ReplaceIds, so these look up the newly loaded nodes.
                var n1 = patch.FindNode(jLink.NodeId1);
                var n2 = patch.FindNode(jLink.NodeId2);

                var p1 = n1.FindPin(jLink.PinId1);
                var p2 = n2.FindPin(jLink.PinId2);

                // Links that fail this check are dropped silently.
                if (Core.Model.Graph.Link.CanCreate(p1, p2))
                { 
                    var l = patch.AddLink(p1, p2);
                    links.Add(l);
                }
            }

            // The pasted nodes and links become the new selection.
            patch.Selection.Select(nodes, links);
        }
	}
}
