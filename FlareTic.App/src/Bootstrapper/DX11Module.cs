/*
 * Registers the Direct3D 11 device, the render context and the Direct2D factory. It then scans
 * assemblies for shader library code, function predicators and optional handlers and registers
 * every concrete implementer. The assemblies come from an AssemblyLister filled from the current
 * AppDomain and the executable's folder, and the scan runs when Autofac calls Load. It also binds
 * the scene-manager parts that SceneManagerAggregate combines.
 */
using FlareTic.Common.Reflection;
using Autofac;
using FlareTic.Core.DX11.Library;
using FlareTic.Core.DX11.Renderer;
using FlareTic.Core.DX11.Utils;
using FlareTic.DX11;
using FlareTic.DX11.SceneGraph;
using FlareTic.Core.DX11;
using FlareTic.Core.DX11.Rendering;
using FeralTic.DX11;
using System.Windows.Forms;
using System.IO;
using SharpDX.Direct2D1;

namespace FlareTic.App.Bootstrapper
{
    public class DX11Module : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            var asml = new AssemblyLister();
            asml.AddDomain();
            asml.AddFolder(Path.GetDirectoryName(Application.ExecutablePath), false);

            // One device instance is shared as both RenderDevice and DxDevice. BgraSupport is the
            // Direct3D flag that Direct2D interop requires.
            builder.Register(c => new RenderDevice(SharpDX.Direct3D11.DeviceCreationFlags.BgraSupport, 0))
                  .As<RenderDevice, DxDevice>()
                  .SingleInstance();


            builder.RegisterType<RenderContext>().SingleInstance();

            // No lifetime is set, so each resolve of Factory reads D2DFactory from the shared
            // device again.
            builder.Register(c => c.Resolve<DxDevice>().D2DFactory)
                .As<Factory>();
            

            builder.RegisterAssemblyTypes(asml.Assemblies.ToArray())
                .Where(t => typeof(IShaderLibraryCode).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .AsSelf()
                .AsImplementedInterfaces();

            // Predicators are single instances, while shader library code and optional handlers
            // get a new object per resolve. When several classes share an interface, an
            // IEnumerable receives all of them and a single resolve returns the last one
            // registered.
            builder.RegisterAssemblyTypes(asml.Assemblies.ToArray())
                .Where(t => typeof(IFunctionPredicator).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .AsSelf()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterAssemblyTypes(asml.Assemblies.ToArray())
                .Where(t => typeof(IOptionalHandler).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .AsSelf()
                .AsImplementedInterfaces();

            builder.RegisterType<BasicChildProcessor>().As<IChildProcessor>();
            builder.RegisterType<ImmediateResourceLoader>().As<IResourceLoader>();
            builder.RegisterType<SceneManagerAggregate>().As<ISceneManager>();
            builder.RegisterType<SceneGraphNodeContainer>();
            builder.RegisterType<SceneGraphNodeFactory>();
            builder.RegisterType<ShaderScriptManager>();
            builder.RegisterType<ComputeLibraryCompiler>().As<IComputeLibraryHandler>();
            builder.RegisterType<EmbeddedShaderCache>().As<IShaderCache>();
        }
    }
}
