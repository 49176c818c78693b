/*
 * Starts the application. It builds the composition root, resolves shared services, creates the
 * root and automaton patches, and loads a project and its timeline from resources embedded in this
 * executable. It then runs a render loop on the project's render window until that window is
 * disposed. Each frame keeps the timeline playing and passes both patches through the main loop's
 * Begin, Evaluate and End. Pressing Escape disposes the window, and the window's Disposed handler
 * disposes the container and exits.
 */
using System;
using System.Linq;

using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

using SharpDX.Windows;
using FlareTic.App.Bootstrapper;

using Autofac;
using FlareTic.Graph.Model;
using FlareTic.Graph.Interface;
using FlareTic.Core.NodeListers;
using FlareTic.DX11;
using FlareTic.Core.IO;
using FlareTic.Core.DX11.Utils;
using FlareTic.Graph.Model.Automaton;
using FlareTic.Graph.Model.Root;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Nodes.RootPatch;
using System.Reflection;
using SharpDX.D3DCompiler;

namespace FlareTic.App
{
    static class Program
    {
        static CompositionRoot cr;
        static AppMainLoop mainloop;

        static RootPatch root;
        static AutomatonPatch auto;
        static TimelineManager tl;

        static Control control;

        static RenderLoop.RenderCallback ac;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The handler is attached before Start runs, so assemblies that must come from
            // embedded resources can be found when Start's types are first used.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            Start();
        }

        static void Start () {
            cr = new CompositionRoot();
            var gctx = cr.RootContainer.Resolve<FlareTicGlobalContext>();
            var proj = cr.RootContainer.Resolve<Project>();
            var lister = cr.RootContainer.Resolve<IGlobalNodeLister>();
            ShaderManager.Instance.ShaderCache = cr.RootContainer.Resolve<IShaderCache>();
            mainloop = cr.RootContainer.Resolve<AppMainLoop>();


            root = new RootPatch();
            root.Initialize(gctx);

            auto = new AutomatonPatch(proj, lister);
            auto.Initialize(gctx);

            proj.RootPatch = root;
            proj.AutomatonPatch = auto;
            proj.AutomatonPatch.ClearPatch();
            proj.AutomatonPatch.ReInit();
            proj.Dump();

            // Project and timeline files are read from resources under the FlareTic.App.app prefix
            // of this assembly, not from disk.
            IFileSystem fs = new FlareTic.Core.IO.EmbeddedFileSystem(Assembly.GetExecutingAssembly(), "FlareTic.App.app");

            proj.Load(fs, "root.flt", false);

            // If several nodes are render windows, each one gets the handlers, but the last one
            // found becomes control, which is what RenderLoop.Run drives. The cast to Form throws
            // if a window's Control is not a Form.
            foreach(var n in proj.RootPatch.Nodes) {
                if (n.NodeInstance is RenderWindowNode){
                    var window = (RenderWindowNode)n.NodeInstance;
                    window.Control.PreviewKeyDown += Control_PreviewKeyDown;
                    window.Control.Disposed += Control_Disposed;
                    control = window.Control;
                    Form f = (Form)window.Control;
                    f.FormBorderStyle = FormBorderStyle.None;
                    f.WindowState = FormWindowState.Maximized;
                    
                }
                

            }

            // Runs after Load, so that the nodes it walks already exist.
            RecursePatch(proj, proj.RootPatch);

            proj.LoadTimeLine(fs);
            tl = cr.RootContainer.Resolve<TimelineManager>();

            tl.Optimize(10);
            RenderLoop.Run (control, () => MainLoop (), true);
            
        }

        static void Control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) {
                control.Dispose();
            }
        }

        /// <summary>
        /// Walks the patch tree depth first, adding each patch node to the project before visiting
        /// its children, so a parent is always registered ahead of its nested patches.
        /// </summary>
        static void RecursePatch (Project p, IInternalPatch patch) {
            foreach (var n in patch.Nodes) {
                if (n.IsPatch) {
                    p.AddPatch((FlareTic.Core.Model.Graph.Node)n, n.AsPatch.Patch);
                    RecursePatch(p, n.AsPatch.Patch);
                }
            }

        }

        static void Control_Disposed(object sender, EventArgs e)
        {
            // Disposes the container before exiting, so what it resolved is released before the
            // message loop is told to stop.
            cr.RootContainer.Dispose();
            Application.Exit();
        }

        /// <summary>
        /// Runs once per frame, and the play check restarts playback whenever it has stopped, so
        /// the timeline cannot stay paused.
        /// </summary>
        static void MainLoop () {
            if (!tl.Player.IsPlaying) {
                tl.Player.TogglePlay();
            }
            mainloop.Begin();
            mainloop.Evaluate(root, auto);
            mainloop.End();
        }

        static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name = args.Name.Split(",".ToCharArray())[0];

            // Returns an assembly already loaded under that simple name whatever its version, so
            // no second copy gets loaded.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().Where(at => at.FullName.Split(",".ToCharArray())[0] == name).FirstOrDefault();
            if (assembly != null) return assembly;

            // Looks up embedded resources as FlareTic.App.embed.<name>.dll, e.g.
            // FlareTic.App.embed.Foo.dll for "Foo".
            string assemblyName = "FlareTic.App.embed." + name + ".dll";
            Stream fstream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName);
            // Not embedded (a satellite resource assembly, for one): left to the runtime.
            if (fstream == null) return null;

            byte[] asmData = null;
            using (var reader = new BinaryReader(fstream))
            {
                asmData = reader.ReadBytes((int)fstream.Length);
            }
            // Loads the assembly from the raw bytes read above, so it is not tied to any file on
            // disk.
            Assembly asm = Assembly.Load(asmData);
            fstream.Dispose();
            return asm;
        }
    }
}
