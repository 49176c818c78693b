/*
 * Turns one level of a patch into JSON and rebuilds patches from it. LoadFrom sorts a live patch's
 * nodes into plain, sub-patch and proxy or state nodes and copies its links; each sub-patch's
 * contents are read from a separate file named by its saved id plus .flp, and its automaton from a
 * matching .aut file. LoadPatch creates nodes, recurses into sub-patch files and makes links last.
 * ReIndex gives a parsed JsonPatch fresh ids and returns the new-to-saved id map the loaders need.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FlareTic.API;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Interfaces;
using FlareTic.Core.Model.Interfaces;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;

namespace FlareTic.Core.Persister
{
    public class JsonPatch
    {
        /// <summary>
        /// JsonProperty lets Json.NET write and read this private property; LoadFrom is its only
        /// setter in this class.
        /// </summary>
        [JsonProperty("AutomatonId")]
        Guid AutomatonId { get; set; }

        [JsonProperty("Nodes")]
        public JsonNode[] Nodes { get; set; }

        [JsonProperty("Patches")]
        public JsonNode[] Patches { get; set; }

        [JsonProperty("ProxyNodes")]
        public JsonProxyNode[] ProxyNodes { get; set; }

        /// <summary>
        /// Also private: set by LoadFrom and used only through ReIndex and LoadLinks.
        /// </summary>
        [JsonProperty("Links")]
        JsonLink[] Links { get; set; }

        /// <summary>
        /// Snapshots a single patch level without the contents of its sub-patches. A node is
        /// skipped when its instance's type is, derives from or implements any type in ignoreTypes,
        /// e.g. passing typeof(IUINodeInstance) drops every node whose instance implements it. All
        /// links are copied, including those that touch skipped nodes.
        /// </summary>
        public static JsonPatch LoadFrom(Project project, IInternalPatch patch, params Type[] ignoreTypes)
        {
            JsonPatch jsonpatch = new JsonPatch();

            List<JsonNode> jnodes = new List<JsonNode>();
            List<JsonProxyNode> jproxynodes = new List<JsonProxyNode>();
            List<JsonNode> jpatches = new List<JsonNode>();

            AbstractPatch apatch = (AbstractPatch)patch;

            // AutomatonId is set only when the patch allows an automaton and has one (none is
            // made without an editor); otherwise it stays Guid.Empty.
            if (apatch.AllowAutomaton && apatch.LocalAutomaton != null)
                jsonpatch.AutomatonId = apatch.LocalAutomaton.AutomatonId;

            foreach (Node node in patch.Nodes)
            {
                bool ignore = false;
                foreach (Type t in ignoreTypes)
                {
                    // With any ignored type given, a node whose NodeInstance is null throws here.
                    if (t.IsAssignableFrom(node.NodeInstance.GetType()))
                        ignore = true;
                }

                if (!ignore)
                {
                    // Proxy and state flags are checked first, so such a node goes to ProxyNodes
                    // even if it is also a patch.
                    if (node.IsProxy || node.IsState)
                    {
                        JsonProxyNode jnode = JsonProxyNode.LoadFrom(project, node, node.IsState);
                        jproxynodes.Add(jnode);
                    }
                    else
                    {
                        JsonNode jnode = JsonNode.LoadFrom(project, node);
                        if (node.IsPatch)
                        {
                            jpatches.Add(jnode);
                        }
                        else
                        {
                            jnodes.Add(jnode);
                        }
                    }
                }
            }

            jsonpatch.Nodes = jnodes.ToArray();
            jsonpatch.ProxyNodes = jproxynodes.ToArray();
            jsonpatch.Patches = jpatches.ToArray();
            jsonpatch.Links = patch.Links.Select(l => JsonLink.LoadFrom((Link)l)).ToArray();

            return jsonpatch;
        }

        public static string AsString(Project project, IInternalPatch patch)
        {
            JsonPatch root = LoadFrom(project, patch);
            return JsonConvert.SerializeObject(root, Formatting.Indented);
        }

        public string AsString()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Arrays missing from the text stay null; LoadPatch null-checks only ProxyNodes, and
        /// ReIndex and the other loops expect every array to be present.
        /// </summary>
        public static JsonPatch LoadFromString(string json)
        {
            return JsonConvert.DeserializeObject<JsonPatch>(json);
        }

        /// <summary>
        /// Gives every plain node, sub-patch node and proxy a fresh id, rewrites proxy parent ids
        /// and link ends to match, and returns the map from new to saved id. E.g. nodes saved as A
        /// and B become N and M, a link A–B becomes N–M, and the result holds N→A and M→B, which
        /// the loaders use to find A.flp or A.aut.
        /// </summary>
        public Dictionary<Guid,Guid> ReIndex()
        {
            Dictionary<Guid, Guid> oldNew = new Dictionary<Guid, Guid>(); // this is the map from old -> new
            Dictionary<Guid, Guid> newOld = new Dictionary<Guid, Guid>(); // this is the map from new -> old

            foreach (JsonNode node in Nodes)
            {
                // new Guid throws FormatException on a non-GUID id and Add throws
                // ArgumentException on a repeated one; neither is caught in the node and patch
                // loops.
                Guid olduid = new Guid(node.Id);
                Guid newuid = System.Guid.NewGuid();
                
                newOld.Add(newuid, olduid);
                oldNew.Add(olduid, newuid);

                node.Id = newuid.ToString();
            }
            foreach (JsonNode node in Patches)
            {
                Guid olduid = new Guid(node.Id);
                Guid newuid = System.Guid.NewGuid();

                newOld.Add(newuid, olduid);
                oldNew.Add(olduid, newuid);

                node.Id = newuid.ToString();
            }
            foreach (JsonProxyNode node in ProxyNodes)
            {
                // A proxy whose id does not parse keeps its old id; one whose parent id does not
                // parse, or is not among plain nodes, patches or earlier proxies, keeps its new id
                // but its old parent id. Either way the exception is dropped and the loop goes on.
                try
                {
                    Guid olduid = new Guid(node.Id);
                    Guid newuid = System.Guid.NewGuid();

                    newOld.Add(newuid, olduid);
                    oldNew.Add(olduid, newuid);

                    node.Id = newuid.ToString();

                    Guid oldParentId = new Guid(node.ParentNodeId);
                    Guid newParentId = oldNew[oldParentId];
                    node.ParentNodeId = newParentId.ToString();
                }catch(Exception e) { }
            }
            // Both link ends must be in oldNew by now; otherwise KeyNotFoundException escapes
            // ReIndex.
            foreach (JsonLink link in Links)
            {
                Guid old1 = new Guid(link.NodeId1);
                Guid old2 = new Guid(link.NodeId2);

                link.NodeId1 = oldNew[old1].ToString();
                link.NodeId2 = oldNew[old2].ToString();
            }

            return newOld;
        }

        /// <summary>
        /// Recreates this level's links in patch, which must already hold their nodes. A link with
        /// a missing node or pin, or with pins that Link.CanCreate rejects, is logged as an error
        /// and skipped, so later links still load.
        /// </summary>
        public void LoadLinks(Project p, IInternalPatch patch)
        {
            // Links
            foreach (JsonLink jlink in Links)
            {
                Node node1 = patch.FindNode(jlink.NodeId1);
                Node node2 = patch.FindNode(jlink.NodeId2);

                if (node1 == null || node2 == null)
                {
                    string msg = "Invalid Link: ";
                    if(node1 == null)
                        msg += "Node " + jlink.NodeId1 + " is null";
                    if(node2 == null)
                        msg += "Node " + jlink.NodeId2 + " is null";
                    p.Context.LogConsole.Log(API.eNotificationSeverity.Error, msg);
                    continue;
                }

                Pin pin1 = node1.FindPin(jlink.PinId1);
                Pin pin2 = node2.FindPin(jlink.PinId2);

                if (pin1 == null || pin2 == null)
                {
                    string msg = "Invalid Link: ";
                    if (pin1 == null)
                        msg += "Node " + jlink.NodeId1 + "pin is null";
                    if (pin2 == null)
                        msg += "Node " + jlink.NodeId2 + "pin is null";
                    p.Context.LogConsole.Log(API.eNotificationSeverity.Error, msg);
                    continue;
                }

                if (Link.CanCreate(pin1, pin2))
                {
                    var link = patch.AddLink(pin1, pin2);

                    // kind of hard to generalize...
                    if (link.Converter != null && link.Converter is IConfigurableTypeConverter && jlink.Params != null)
                    {
                        var converter = link.Converter as IConfigurableTypeConverter;
                        // Saved settings are matched to converter parameters by name, first match
                        // winning; a parameter with no saved entry keeps its value, and a value
                        // that SetValueAsString rejects is logged without stopping the rest.
                        foreach(INodeParameter cp in converter.Parameters)
                        {
                            JsonParameter param = jlink.Params.Where(ptest => ptest.Name == cp.Name).FirstOrDefault();
                            if(param != null)
                            {
                                try
                                {
                                    cp.SetValueAsString(param.Value);
                                }
                                catch(Exception e)
                                {
                                    p.Context.LogConsole.Log(API.eNotificationSeverity.Error, "Could not set link value");
                                }
                            }
                        }
                    }
                }
                else
                {
                    string msg = "Invalid Link Type: ";
                    msg += "Node " + jlink.NodeId1 + " " + pin1.Name + " ";
                    msg += "Node " + jlink.NodeId2 + " " + pin2.Name + " ";
                    p.Context.LogConsole.Log(API.eNotificationSeverity.Error, msg);
                }
            }
        }

        /// <summary>
        /// Loads with the ids as saved.
        /// </summary>
        public void LoadPatch(IFileSystem fs, Project p, AbstractPatch patch, IFlareContext context, bool loadlinks)
        {
            // With reindex false, revmap is never read and null can be passed.
            LoadPatch(fs, p, patch, context, loadlinks, false, null);
        }

        /// <summary>
        /// Rebuilds one level and everything under it in this order: plain nodes, proxy nodes,
        /// sub-patch nodes each followed by its .flp contents loaded recursively, this level's
        /// links if loadlinks is set, each sub-patch's links, then each sub-patch's automaton.
        /// Links wait until both ends exist, including ends inside sub-patches. With reindex,
        /// ReIndex must already have run on this object and revmap must be its result.
        /// </summary>
        public void LoadPatch(IFileSystem fs, Project p, AbstractPatch patch, IFlareContext context, bool loadlinks, bool reindex, Dictionary<Guid,Guid> revmap)
        {
            // Nodes
            foreach (JsonNode jnode in Nodes)
            {
                // With reindex, jnode.Id is already the new id and revmap turns it back into the
                // saved id handed to LoadNode.
                Guid uid = (reindex ? revmap[new Guid(jnode.Id)] : new Guid(jnode.Id));
                Node node = jnode.LoadNode(patch, p, context,fs,uid);
                // A null result gets no title; LoadLinks later skips and logs links whose node it
                // cannot find.
                if (node != null)
                    node.NodeContainer.SetTitle(jnode.Title);
            }

            if (ProxyNodes != null)
            {
                foreach (JsonProxyNode jnode in ProxyNodes)
                {
                    // Proxies are loaded with the ids in the JSON; no saved-id lookup is made for
                    // them.
                    Node node = jnode.LoadNode(patch, p, context);
                    if (node != null)
                    {
                        if (node.NodeContainer != null)
                            node.NodeContainer.SetTitle(jnode.Title);
                    }
                }
            }

            List<JsonPatch> jsonPatches = new List<JsonPatch>();
            List<IInternalPatch> loadedPatches = new List<IInternalPatch>();

            foreach (JsonNode jnode in Patches)
            {
                Guid uid = (reindex ? revmap[new Guid(jnode.Id)] : new Guid(jnode.Id));
                // Sub-patch nodes are used without a null check, so a null node throws below.
                Node node = jnode.LoadNode(patch, p, context,fs,uid);

                // With reindex, revmap must hold node.Id as a key: e.g. node.Id N with revmap N→A
                // reads A.flp.
                Guid savedPatchUid = node.Id;
                if (reindex)
                    savedPatchUid = revmap[savedPatchUid];

                string patchFile = savedPatchUid.ToString()+".flp";

                string patchText = fs.LoadText(patchFile);
                
                var root = JsonPatch.LoadFromString(patchText);
                Dictionary<Guid, Guid> subPatchMap = null;
                // The sub-patch file gets fresh ids of its own only when reindexing; otherwise the
                // map stays null and is not read.
                if (reindex)
                    subPatchMap = root.ReIndex();
                
                var ip = node.AsPatch.Patch;
                // The inner patch takes the node's id, so the .aut lookup below can find its saved
                // name through ip.Id.
                ip.SetUid(node.Id);

                // loadlinks is false because this sub-patch's links are made from jsonPatches
                // below, after all its siblings have loaded.
                root.LoadPatch(fs, p,(AbstractPatch)ip, context, false, reindex, subPatchMap);
                node.NodeContainer.SetTitle(jnode.Title);

                // The two lists stay in step, so index jsi pairs each parsed file with the patch
                // it filled.
                jsonPatches.Add(root);
                loadedPatches.Add(ip);
            }
            if (loadlinks)
                LoadLinks(p, patch);
            for(int jsi = 0;jsi < jsonPatches.Count; ++jsi)
                jsonPatches[jsi].LoadLinks(p, loadedPatches[jsi]);
            foreach(var ip in loadedPatches)
            {
                var ap = (AbstractPatch)ip;
                // For each sub-patch that allows an automaton and has a .aut file, the automaton
                // patch is loaded without links, initialized, given every sub-patch node through
                // ExposeNode, and only then linked; ap.LocalAutomaton must not be null here.
                if(ap.AllowAutomaton)
                {
                    // Like the .flp file, the .aut file is named by the pre-reindex id.
                    string autfile = (reindex ? revmap[ip.Id] : ip.Id).ToString() + ".aut";
                    if(fs.Exists(autfile))
                    {
                        var txt = fs.LoadText(autfile);
                        var root = JsonPatch.LoadFromString(txt);
                        Dictionary<Guid,Guid> aumap = new Dictionary<Guid, Guid>();
                        // Without reindex this empty map is passed but never read.
                        if (reindex)
                            aumap = root.ReIndex();
                        root.LoadPatch(fs, p, ap.LocalAutomaton.Patch, context, false, reindex, aumap);
                        ap.LocalAutomaton.Patch.Initialize(context);
                        foreach (Node node in ip.Nodes)
                            ap.LocalAutomaton.Patch.ExposeNode(node, true);
                        root.LoadLinks(p, ap.LocalAutomaton.Patch);
                    }
                }
            }
        }

        /// <summary>
        /// Same as load patch but without the plain and proxy nodes
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="p"></param>
        /// <param name="patch"></param>
        /// <param name="context"></param>
        /// <param name="loadlinks"></param>
        /// <param name="revmap"></param>
        public void LoadPatchNodes(IFileSystem fs, Project p, AbstractPatch patch, IFlareContext context, bool loadlinks, Dictionary<Guid,Guid> revmap)
        {
            // Unlike LoadPatch, revmap may be null to keep saved ids at this level, and every
            // sub-patch file and automaton file is re-indexed, so their nodes get fresh ids even
            // then.
            List<JsonPatch> jsonPatches = new List<JsonPatch>();
            List<IInternalPatch> loadedPatches = new List<IInternalPatch>();

            foreach (JsonNode jnode in Patches)
            {
                // uid is the saved id, so it also names the .flp file: e.g. new id N with revmap
                // N→A reads A.flp.
                Guid uid = (revmap != null ? revmap[new Guid(jnode.Id)] : new Guid(jnode.Id));
                Node node = jnode.LoadNode(patch, p, context, fs, uid);

                string patchFile = uid.ToString() + ".flp";

                string patchText = fs.LoadText(patchFile);

                var root = JsonPatch.LoadFromString(patchText);
                Dictionary<Guid, Guid> subPatchMap = root.ReIndex();

                var ip = node.AsPatch.Patch;
                ip.SetUid(node.Id);

                root.LoadPatch(fs, p, (AbstractPatch)ip, context, false,  true, subPatchMap);
                node.NodeContainer.SetTitle(jnode.Title);

                jsonPatches.Add(root);
                loadedPatches.Add(ip);
            }

            if (loadlinks)
                LoadLinks(p, patch);
            for (int jsi = 0; jsi < jsonPatches.Count; ++jsi)
                jsonPatches[jsi].LoadLinks(p, loadedPatches[jsi]);
            foreach (var ip in loadedPatches)
            {
                var ap = (AbstractPatch)ip;
                if (ap.AllowAutomaton)
                {
                    var oldId = revmap != null ? revmap[ip.Id] : ip.Id;
                    string autfile = oldId.ToString() + ".aut";
                    if (fs.Exists(autfile))
                    {
                        var txt = fs.LoadText(autfile);
                        var root = JsonPatch.LoadFromString(txt);
                        Dictionary<Guid, Guid> aumap = root.ReIndex();
                        root.LoadPatch(fs, p, ap.LocalAutomaton.Patch, context, false, true, aumap);
                        ap.LocalAutomaton.Patch.Initialize(context);
                        foreach (Node node in ip.Nodes)
                            ap.LocalAutomaton.Patch.ExposeNode(node, true);
                        root.LoadLinks(p, ap.LocalAutomaton.Patch);
                    }
                }
            }
        }
    }
}
