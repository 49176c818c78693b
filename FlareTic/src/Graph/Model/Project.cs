/*
 * Holds one open project: a root patch, an automaton patch and sub-patches keyed by Guid, plus the
 * parameters exposed from them to the automaton. Save writes each patch as indented JSON next to
 * the main file, with node scripts, state files, local automatons, the control surface and the
 * timeline beside it. Load reads the main patch and then the automaton. It then re-creates
 * exposures and proxies before the automaton's links, the control surface and, optionally, the
 * timeline are loaded. Lookups by Guid search the root first, then the automaton, then the
 * sub-patches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.API.Misc;
using FlareTic.API.UI;
using FlareTic.Core;
using FlareTic.Core.Engine.ProxyNodes;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Meta;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Core.Network;
using FlareTic.Core.NodeListers;
using FlareTic.Core.Persister;
using FlareTic.Core.UI;
using FlareTic.Core.UI.ControlSurface;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model.Root;
using FlareTic.Graph.Model.Runtime;
using Newtonsoft.Json;

namespace FlareTic.Graph.Model
{
    public class Project
    {


        public string ProjectPath { get; private set; }

        public AutomatonPatch AutomatonPatch { get; set; }

        public NetworkSettings NetworkSettings { get; set; }

        public ISaveLabel SaveLabel { get; set; }

        //!id to patch
        public Dictionary<Guid, IInternalPatch> SubPatches { get; set; }

        /// <summary>
        /// Reverse of SubPatches: filled by both AddPatch overloads, so each sub-patch can be
        /// traced back to the node that hosts it.
        /// </summary>
        public Dictionary<IInternalPatch, Node> PatchToNode { get; set; }

        /// <summary>
        /// Keyed by the automaton patch, with its parent patch as the value, as passed to AddLocal.
        /// </summary>
        public Dictionary<IPatch, IPatch> LocalAutomatons { get; set; }
        

        RootPatch root;
        public RootPatch RootPatch
        {
            get
            {
                return root;
            }
            set
            {
                root = value;
                // Only the patch being assigned gets the handler, so proxy requests from any later
                // root reach root_ProxyNodeRequested.
                root.ProxyNodeRequested += root_ProxyNodeRequested;
            }
        }

        private readonly TimelineManager tm;
        private readonly IControlSurfaceManager controlManager;

        void root_ProxyNodeRequested(Core.Model.Graph.Node node)
        {
            // Node types the proxy manager cannot handle are ignored here, while GetProxy throws
            // for them.
            if (ProxyManager.CanCreateProxy(node.NodeInstance.GetType()))
            {
                var proxy = (IAutomatonNodeInstance) ProxyManager.GetProxyNodeInstance(node.NodeInstance);
                AutomatonPatch.CreateProxy(node, proxy);
            }
        }

        public IAutomatonNodeInstance GetProxy(Node node)
        {
            if (ProxyManager.CanCreateProxy(node.NodeInstance.GetType()))
            {
                return (IAutomatonNodeInstance)ProxyManager.GetProxyNodeInstance(node.NodeInstance);
            }
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// Keyed by the parameter itself, so a parameter is exposed at most once whatever node it
        /// is reported with.
        /// </summary>
        Dictionary<INodeParameter, ExposedParameter> ExposedParameters { get; set; }

        private string currentProjectPath = "";
        public string CurrentProjectPath
        {
            get { return currentProjectPath; }
            set { currentProjectPath = value; }
        }
        
        public bool PauseNetwork { get; set; }

        private ProxyNodeManager ProxyManager;

        public IGlobalNodeLister NodeLister { get; private set; }
        public FlareTicGlobalContext Context { get; private set; }
        public FlareTicContext AppWideContext { get; private set; }

        public string MainFileName { get; set; }


        //CTORS =============
        public Project(IGlobalNodeLister globalnodelister,
            FlareTicGlobalContext context,
            FlareTicContext appwidecontext,
            ProxyNodeManager ProxyManager,
            TimelineManager tm, IControlSurfaceManager controlManager)
        {
            // All dictionaries start empty and MainFileName starts as "", so the parameterless
            // Save does nothing until a main file name is set.
            this.controlManager = controlManager;
            NodeLister = globalnodelister;
            Context = context;
            AppWideContext = appwidecontext;
            this.ProxyManager = ProxyManager;
            this.tm = tm;
            MainFileName = "";
            NetworkSettings = new NetworkSettings();
            ExposedParameters = new Dictionary<INodeParameter, ExposedParameter>();
            SubPatches = new Dictionary<Guid, IInternalPatch>();
            PatchToNode = new Dictionary<IInternalPatch, Node>();
            LocalAutomatons = new Dictionary<IPatch, IPatch>();
        }

        public void AddControlSurface(IControlSurfaceManager manager)
        {
            // Uses the manager passed in, not the one stored for saving and loading.
            manager.Create(AppWideContext);
        }

        public void New()
        {
            ProjectPath = "";
        }

        public void Dump()
        {
            // Only the root patch and the sub-patch table are cleared; PatchToNode,
            // LocalAutomatons and exposed parameters are left as they are.
            this.RootPatch.ClearPatch();
            this.SubPatches.Clear();
        }

        //!expose param
        public void ExposeParameter(Node n, INodeParameter parameter, bool fromfile)
        {
            if (parameter == null)
            {
                // A null parameter is logged with the node's id and skipped rather than thrown.
                Context.LogConsole.Log(eNotificationSeverity.Warning, "Null exposed parameter : " + n.Id);
                return;
            }
            // A parameter already exposed is ignored, so the automaton is told about it once.
            if (!ExposedParameters.ContainsKey(parameter))
            {
                ExposedParameter exposed = new ExposedParameter();
                exposed.Node = n;
                exposed.Parameter = parameter;
                ExposedParameters.Add(parameter, exposed);
                AutomatonPatch.ExposeParameter(n, parameter, fromfile);
            }
        }

        public bool IsExposed(INodeParameter parameter)
        {
            return ExposedParameters.ContainsKey(parameter);
        }

        public void UnexposeAll()
        {
            foreach (var exposed in ExposedParameters.Keys)
            {
                // The dictionary cannot change while its keys are enumerated, so it is cleared
                // only after every parameter has been unexposed.
                AutomatonPatch.UnExposeParameter(exposed);
            }
            ExposedParameters.Clear();
        }

        public void UnexposeParameter(INodeParameter p)
        {
            if (IsExposed(p))
            {
                // Parameters that are not exposed are left alone, so the automaton only hears
                // about real exposures.
                ExposedParameters.Remove(p);
                AutomatonPatch.UnExposeParameter(p);
            }
        }

        public IInternalPatch FindPatch(Guid uid)
        {
            try
            {
                // Root and automaton are matched by Id first; any other Guid falls through to
                // SubPatches.
                if (uid == RootPatch.Id)
                    return RootPatch;

                if (uid == AutomatonPatch.Id)
                    return AutomatonPatch;
                else
                    return SubPatches[uid];
            }
            catch (KeyNotFoundException e)
            {
                // An unknown Guid writes the exception message to the console and yields null
                // instead of throwing.
                Console.Write(e.Message);
                return null;
            }
        }
        //====================================================
        //! local
        public void AddLocal(IPatch auto, IPatch parent)
        {
            // Dictionary.Add throws ArgumentException if this automaton was already registered.
            LocalAutomatons.Add(auto, parent);
        }
        //! subpatch
        public void AddPatch(Node node, IInternalPatch patch)
        {
            // Keyed by the host node's Id; registering a second patch for the same node throws
            // ArgumentException.
            SubPatches.Add(node.Id, patch);
            PatchToNode.Add(patch, node);
        }

        //! subpatch
        public void AddPatch(Node node, Guid uid, IInternalPatch patch)
        {
            // Same as the other overload but with an explicit key, for patches whose Guid differs
            // from the host node's Id.
            SubPatches.Add(uid, patch);
            PatchToNode.Add(patch, node);
        }
        //===========================================================
        //! save
        public void Save()
        {
            if(MainFileName != "")
                Save(MainFileName);
        }

        //! save
        public void Save(string path)
        {
            // Every other file goes into the main file's directory: for "dir\main.flp" the
            // automaton is "dir\automaton.flp" and a sub-patch becomes "dir\{guid}.flp".
            string rootpath = Path.GetDirectoryName(path);
            string pathauto = rootpath + @"\automaton.flp";
            //! save main patch
            SavePatch(RootPatch, path);
            //! save automaton
            SavePatch(AutomatonPatch, pathauto);
            //! saving patches
            foreach (Guid id in SubPatches.Keys)
            {
                string uidpath = rootpath + @"\" + id.ToString() + ".flp";
                SavePatch(SubPatches[id], uidpath);

                // The as-cast yields null for a sub-patch that is not an AbstractPatch.
                AbstractPatch patch = SubPatches[id] as AbstractPatch;
                // A local automaton is saved as a separate .aut file only when the patch allows
                // one and has one.
                if (patch.AllowAutomaton && patch.LocalAutomaton != null)
                {
                    var lauto = patch.LocalAutomaton.Patch;
                    var autouidpath = rootpath + @"\" + id.ToString() + ".aut";
                    SavePatch(lauto, autouidpath);
                }
            }

            //! file path
            string uidsurface = rootpath + @"\controlsurface.flp";
            this.controlManager.Save(uidsurface);
            // SaveLabel must be assigned before saving, since the new time is copied to it.
            this.LastSaveTime = DateTime.Now;
            SaveLabel.LastSaveTime = this.LastSaveTime;
        }

        public Node FindNode(Guid uid)
        {
            Node node = null;

            // First match wins: later patches are searched only while node is still null.
            node =  RootPatch.FindNode(uid);
            if (this.AutomatonPatch != null)
            {
                if (node == null)
                    node = AutomatonPatch.FindNode(uid);
            }
            if(node == null)
            {
                // The loop keeps running after a hit but never overwrites the node already found.
                foreach (var patch in SubPatches.Values)
                {
                    if (node == null)
                        node = patch.FindNode(uid);
                }
            }
            return node;
        }

        public void LoadSceneOnly(IFileSystem fs, string path)
        {
            JsonPatch patch = LoadPatch(fs, path);
            // Unlike Load, only nodes go into the existing root patch, using the map from ReIndex;
            // no automaton, exposure, control surface or timeline is touched.
            var map = patch.ReIndex();
            patch.LoadPatchNodes(fs, this, RootPatch, Context, true, map);
        }


        public void Load(IFileSystem fs, string path, bool timeline = true)
        {
            //! filesystem
            this.CurrentProjectPath = fs.RootPath;
            // Both paths come from the file system's root, and every later read is relative to it.
            this.ProjectPath = fs.RootPath;
            //! load main patch
            ExposedParameters.Clear();

            // Loading the root patch may record exposures through this Project, which is why
            // ExposedParameters is cleared first.
            JsonPatch patch = LoadPatch(fs, path);
            patch.LoadPatch(fs, this, RootPatch, Context, true);

            //! load automaton
            JsonPatch auto = LoadPatch(fs, "automaton.flp");
            // The automaton is loaded after the root patch, and its links wait until exposures and
            // proxies exist.
            auto.LoadPatch(fs, this, AutomatonPatch, Context, false);

            //!load expose
            foreach (var expose in ExposedParameters.Values)
            {
                ExposeParameter(expose.Node, expose.Parameter, true);
            }
            // Nodes exposed whole get their proxies back before the automaton's links load.
            ExposeNodes(RootPatch);
            auto.LoadLinks(this, AutomatonPatch);


            //! load control surface
            {
                // The control surface is bound to the automaton patch, so it loads after the
                // automaton and its links.
                this.controlManager.Load(fs, AppWideContext, AutomatonPatch);
            }

            // Callers can skip the timeline; LoadTimeLine can also be called on its own later.
            if(timeline)
                LoadTimeLine(fs);
        }

        private void ExposeNodes(IInternalPatch patch)
        {
            foreach (Node n in patch.Nodes)
            {
                // Every node is passed to the automaton as exposed, and nested patches are walked
                // depth-first.
                AutomatonPatch.ExposeNode(n, true);
                if (n.IsPatch)
                    ExposeNodes(n.AsPatch.Patch);
            }
        }

        public void LoadTimeLine(IFileSystem fs)
        {

            string tlpath = "timeline.json";
            // A project without timeline.json leaves the current timeline as it is.
            if (fs.Exists(tlpath))
            {
                Core.Engine.Persister.JsonTimeline.Load(fs.LoadText(tlpath), tm, this);
            }
        }

        private JsonPatch LoadPatch(IFileSystem fs,string path)
        {
            string jsondata = fs.LoadText(path);
            // Paths are relative to the given file system, unlike SavePatch, which writes through
            // File directly.
            return JsonConvert.DeserializeObject<JsonPatch>(jsondata);
        }

        private void SavePatch(IInternalPatch patch, string path)
        {
            // Saving sets ProjectPath as a side effect, and the state directory below is built
            // from it.
            ProjectPath = Path.GetDirectoryName(path);
            // The patch is converted to its JsonPatch form with an empty type array before
            // serializing.
            JsonPatch patchjson = FlareTic.Core.Persister.JsonPatch.LoadFrom(this, patch, new System.Type[] { });

            File.WriteAllText(path, JsonConvert.SerializeObject(patchjson, Formatting.Indented));

            //! saving scripts
            string blockpath = Path.GetDirectoryName(path);
            foreach (var n in patch.Nodes)
            {
                //! save scripts
                if (n.NodeInstance is IScriptNodeInstance)
                {
                    var script = (IScriptNodeInstance)n.NodeInstance;
                    // Script code is saved beside the patch as the node's Id followed by the
                    // script's own extension.
                    File.WriteAllText(blockpath + "\\" + n.Id.ToString() + script.Extension, script.Code);
                }

                //! PERSISTANCE NODES
                string statedir = ProjectPath + "\\state\\";
                // The "state" folder is created on demand under the patch's directory.
                if (!Directory.Exists(statedir))
                    Directory.CreateDirectory(statedir);
                if (n.IsPersistable)
                {
                    string filename = statedir + n.Id.ToString() + ".state";
                    object persist = n.AsPersistable.PersistObject;
                    // A persistable node whose PersistObject is null writes no .state file, so any
                    // earlier file stays as it was.
                    if (persist != null)
                    {
                        string stateinfo = JsonConvert.SerializeObject(persist);
                        //! write states
                        File.WriteAllText(filename, stateinfo);
                    }
                }

                //! binary
                if (n.NodeInstance is IBinaryPersistableNodeInstance)
                {
                    var binary = (IBinaryPersistableNodeInstance)n.NodeInstance;
                    string filename = statedir + n.Id.ToString() + ".bin";
                    // Binary state is written raw as "{id}.bin" in the same state folder.
                    File.WriteAllBytes(filename, binary.PersistObject);
                }
            

            }
            // Each saved patch writes timeline.json into its directory, so one Save writes it once
            // for each patch it saves.
            string timelinedata = Core.Engine.Persister.JsonTimeline.Persist(tm.Timeline);
            File.WriteAllText(blockpath + @"\timeline.json", timelinedata);
        }

        private void Clear()
        {
            
        }

        /// <summary>
        /// Set only by Save(path), after the control surface has been written.
        /// </summary>
        public DateTime LastSaveTime { get; private set; }
    }

}
