using System.Linq;
using Autofac;
using FlareTic.App.Bootstrapper;
using FlareTic.Core.DX11.Utils;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Core.NodeListers;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using FlareTic.Graph.Model.Root;
using Xunit;

// The sessions set process-wide singletons (ShaderManager.Instance.ShaderCache,
// TypeConverterRegistry.Registry) that some tests replace for their duration.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlareTic.Tests
{
    /// <summary>
    /// The player's start objects, made as Program.Start makes them, without its window loop.
    /// </summary>
    public class AppSession
    {
        public CompositionRoot Root = new CompositionRoot();
        public Project Project;
        public RootPatch RootPatch = new RootPatch();
        public AutomatonPatch Automaton;
        public AppMainLoop MainLoop;
        public TimelineManager Timeline;

        public AppSession()
        {
            var gctx = Root.RootContainer.Resolve<FlareTicGlobalContext>();
            Project = Root.RootContainer.Resolve<Project>();
            var lister = Root.RootContainer.Resolve<IGlobalNodeLister>();
            ShaderManager.Instance.ShaderCache = Root.RootContainer.Resolve<IShaderCache>();
            MainLoop = Root.RootContainer.Resolve<AppMainLoop>();
            Timeline = Root.RootContainer.Resolve<TimelineManager>();

            RootPatch.Initialize(gctx);
            Automaton = new AutomatonPatch(Project, lister);
            Automaton.Initialize(gctx);
            Project.RootPatch = RootPatch;
            Project.AutomatonPatch = Automaton;
            Automaton.ClearPatch();
            Automaton.ReInit();
        }

        /// <summary>
        /// Loads a project the way the player loads its embedded one.
        /// </summary>
        public void Load(IFileSystem fs)
        {
            Project.Load(fs, "root.flt", false);
            foreach (var n in RootPatch.Nodes.Where(n => n.IsPatch))
            {
                Project.AddPatch((Node)n, n.AsPatch.Patch);
            }
            Project.LoadTimeLine(fs);
            Timeline.Optimize(10);
        }

        /// <summary>
        /// Creates a node by its system name in a patch, as the loader does.
        /// </summary>
        public Node CreateNode(AbstractPatch patch, string systemName)
        {
            var node = new Node(systemName, 0, 0);
            patch.CreateNode(Project.NodeLister.FindBySystemName(systemName), node);
            return node;
        }

        /// <summary>
        /// A scene-graph node in the root patch, its sub-patch registered with the project as the
        /// player registers it.
        /// </summary>
        public AbstractPatch CreateSceneGraph()
        {
            var node = CreateNode(RootPatch, "flt.root.dx11.scengraph");
            Project.AddPatch(node, node.AsPatch.Patch);
            return (AbstractPatch)node.AsPatch.Patch;
        }

        /// <summary>
        /// Links an output to an input, as the loader does once Link.CanCreate accepts the pair.
        /// </summary>
        public static Link Connect(AbstractPatch patch, Node source, string output, Node sink, string input)
        {
            var pin1 = source.FindPin(output);
            var pin2 = sink.FindPin(input);
            Xunit.Assert.True(Link.CanCreate(pin1, pin2));
            return patch.AddLink(pin1, pin2);
        }

        /// <summary>
        /// One player frame with the timeline at the given time.
        /// </summary>
        public void Frame(float time)
        {
            Timeline.Player.externalControl = true;
            Timeline.Player.ManualTime = time;
            MainLoop.Begin();
            MainLoop.Evaluate(RootPatch, Automaton);
            MainLoop.End();
        }
    }
}
