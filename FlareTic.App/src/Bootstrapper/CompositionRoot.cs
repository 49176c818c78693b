/*
 * Builds the application's single Autofac container in the constructor and exposes it as
 * RootContainer. It applies AppModule and DX11Module and registers the shared services, most of
 * them as single instances. It binds do-nothing implementations for the profiler, script editor,
 * error panel and control surface, and collects type converter factories by scanning an assembly.
 * After the build it resolves TypeConverterRegistry and stores it in a static property, so the
 * registry exists as soon as construction returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EvveTo.Nodes.Materials;
using EvveTo.Nodes.Materials.Modifiers;
using EvveTo.Nodes.Deffered;
using Autofac;
using Autofac.Builder;
using FeralTic.DX11;
using FlareTic.App.BootStrap;
using FlareTic.Common.DataChannels;
using FlareTic.Common.Reflection;
using FlareTic.Core;
using FlareTic.Core.DX11;
using FlareTic.Core.DX11.Library;
using FlareTic.Core.DX11.Rendering;
using FlareTic.Core.DX11.Renderer;
using FlareTic.Core.DX11.Utils;
using FlareTic.Core.Engine.Converters;
using FlareTic.Core.Engine.ProxyNodes;
using FlareTic.Core.Inputs;
using FlareTic.Core.Inputs.Midi;
using FlareTic.Core.Inputs.Usb;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Core.Network;
using FlareTic.Core.Queries;
using FlareTic.Core.NodeListers;
using FlareTic.API;
using FlareTic.DX11;
using FlareTic.DX11.SceneGraph;
using FlareTic.DX11.SceneGraph.Nodes;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using FlareTic.Graph.Model.DX11;
using FlareTic.Nodes.Automaton;
using FlareTic.Nodes.DX11;
using FlareTic.Nodes.SceneGraph;
using FlareTic.Core.UI.ControlSurface;
using FlareTic.Nodes.RootPatch;
using FlareTic.DX11.SceneGraph.Geometry.Generators;
using FlareTic.DX11.SceneGraph.Modifiers.CS;
using FlareTic.DX11.SceneGraph.RenderObjects.FaceColorizers;
using FlareTic.DX11.Nodes;
using FlareTic.Nodes.DX11.SceneGraph.Resources;
using FlareTic.DX11.SceneGraph.Particles.Behaviours;
using FlareTic.Nodes.DX11.SceneGraph.Geometry.Generators;
using FlareTic.Patches.DX11;
using FlareTic.Nodes.DX11.SceneGraph.Particles.Behaviours;
using FlareTic.Core.DX11.Library.ComputeFieldLibrary;
using FlareTic.Core.DX11.Library.VertexModLibrary;
using FlareTic.Nodes.DX11.SceneGraph.Modifiers;

namespace FlareTic.App.Bootstrapper
{
    public class CompositionRoot
    {
        public IContainer RootContainer { get; private set; }

        public CompositionRoot()        
        {
            // Directory of the running executable, passed to ProxyNodeManager.
            var apppath = Path.GetDirectoryName(Application.ExecutablePath);
            var builder = new ContainerBuilder();

            builder.RegisterModule<AppModule>();
            builder.RegisterModule<DX11Module>();

            //APP -----------------------------------------------------------------
            builder.RegisterType<FlareTicContext>().SingleInstance();

            // One registration is exposed as two services, so resolving FlareTicGlobalContext and
            // resolving IFlareContext yield the same single object, created in embedded mode.
            builder.Register(ctx => new FlareTicGlobalContext(eAppMode.Embedded))
            .SingleInstance()
            .As<FlareTicGlobalContext, IFlareContext>();

            builder.RegisterType<NetworkSettings>().SingleInstance();
            builder.RegisterType<Timeline>().SingleInstance();
            builder.RegisterType<TimelineManager>().SingleInstance();
            builder.RegisterType<TrackToTextureExporter>().SingleInstance();
            builder.Register(c => new ProxyNodeManager(apppath)).As<ProxyNodeManager>().SingleInstance();
            builder.RegisterType<NullProfiler>().As<IUIProfiler>();
            builder.RegisterType<FlareTic.Graph.Model.Project>().SingleInstance();
            // AppMainLoop, NullProfiler and NodeInstanceProvider carry no lifetime, so each
            // resolve builds a new one. A second AppMainLoop gets its own stopwatch, whose clock
            // starts at zero.
            builder.RegisterType<AppMainLoop>();
            // Registered as an open generic, so any closed ScriptContainer type can be resolved
            // without listing it.
            builder.RegisterGeneric(typeof(ScriptContainer<>));
            // Start runs from OnActivated once, when the single instance is first resolved;
            // building the container alone does not start it.
            builder.RegisterType<DurationServer>().SingleInstance()
                .OnActivated(a => a.Instance.Start());

            builder.RegisterType<DataChannelManager>().SingleInstance();
            builder.RegisterType<NodeInstanceProvider>().As<INodeInstanceProvider>();
            builder.RegisterType<SpaceMouse>().SingleInstance();
            builder.RegisterType<UsbDetector>().SingleInstance();
            builder.RegisterType<MidiDeviceManager>().SingleInstance();
            // Exposed only as IGlobalNodeLister, not as the INodeBuilder it also implements, so
            // resolving INodeBuilder does not reach this registration.
            builder.RegisterType<AppNodeLister>().SingleInstance().As<IGlobalNodeLister>();

            // Files are read from resources embedded in the executing assembly, with
            // "FlareTic.App" passed as the second argument.
            builder.Register(ctx => new EmbeddedFileSystem(System.Reflection.Assembly.GetExecutingAssembly(), "FlareTic.App"))
                .SingleInstance()
                .As<IFileSystem>();

            builder.RegisterType<NullEditor>().As<IScriptEditor>();
            builder.RegisterType<NullErrorPanel>().As<IErrorPanel>();

            builder.RegisterType<NullControlSurface>()
                    .As<IControlSurfaceManager>();

            builder.RegisterType<TypeRegistry>().SingleInstance();

            // Links between pins of different types read through the converters these factories make.
            builder.RegisterAssemblyTypes(typeof(TypeConverterRegistry).Assembly)
                .Where(t => typeof(ITypeConverterFactory).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .As<ITypeConverterFactory>();
            // The registry is built from every factory plus the global context's LogConsole, so
            // resolving it also creates that global context if nothing has yet.
            builder.Register(c => new TypeConverterRegistry(c.Resolve<IEnumerable<ITypeConverterFactory>>(), c.Resolve<FlareTicGlobalContext>().LogConsole))
                .SingleInstance();

            RootContainer = builder.Build();
            TypeConverterRegistry.Registry = RootContainer.Resolve<TypeConverterRegistry>();
        }
    }
}
