/*
 * Tests runtime services that are either resolved from the composition root or built directly.
 * These are a script container compiling C# source into an IScriptedSum, and a function node
 * lister that turns [Functor] methods into automaton nodes. They also cover input devices with
 * nothing attached, and two GPU steps, a 2D fluid solver and a 3D grid hash. For the GPU steps,
 * draws, dispatches and render targets are read back from the render context's recorded lists.
 */
using System.CodeDom.Compiler;
using System.Linq;
using Autofac;
using FeralTic.DX11;
using FeralTic.DX11.Resources;
using FlareTic.API;
using FlareTic.App.Bootstrapper;
using FlareTic.Common.Reflection;
using FlareTic.Core;
using FlareTic.Core.DX11.Library;
using FlareTic.Core.DX11.Utils;
using FlareTic.Core.Inputs;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Nodes.Automaton;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using NorroLin.Lib;
using NorroLin.Lib.LinkedList;
using SharpDX;
using Xunit;

namespace FlareTic.Tests
{
    /// <summary>
    /// Public so that source compiled at run time can implement it by its full name.
    /// </summary>
    public interface IScriptedSum
    {
        int Sum(int a, int b);
    }

    /// <summary>
    /// The lister finds these static methods by their attributes, and the test expects each node to
    /// be named by the method name followed by the class name.
    /// </summary>
    [FunctorList]
    public class RuntimeFunctions
    {
        [Functor]
        public static float Subtract(float a, float b)
        {
            return a - b;
        }

        [Functor]
        public static void Reset()
        {
        }
    }

    public class RuntimeTests
    {
        [Fact]
        public void ScriptCompiledFromSourceGivesAWorkingInstanceAndABrokenOneReportsItsError()
        {
            var script = new CompositionRoot().RootContainer.Resolve<ScriptContainer<IScriptedSum>>();
            Assert.IsType<NullEditor>(script.Editor);
            CompilerResults results = null;
            IScriptedSum initialized = null;
            // ScriptCompiled hands over the compiler results, which are kept for the error check;
            // InitializeScript receives each new instance.
            script.ScriptCompiled += (s, r) => results = r;
            script.InitializeScript = s => initialized = s;
            // As a script node does in the player, whose editor drops the code it is given.
            script.SetAsClient(true);

            // Setting Code compiles at once, as the assertions right after it show.
            script.Code = "public class Adder : FlareTic.Tests.IScriptedSum { public int Sum(int a, int b) { return a + b; } }";
            Assert.True(script.LastCompileResult);
            Assert.Same(script.CompiledInstance, initialized);
            Assert.Equal(5, script.CompiledInstance.Sum(2, 3));

            var good = script.CompiledInstance;
            script.Code = "public class Broken : FlareTic.Tests.IScriptedSum { }";
            Assert.False(script.LastCompileResult);
            // CS0535 is the C# error for a class that does not implement an interface member.
            Assert.Contains(results.Errors.Cast<CompilerError>(), e => e.ErrorNumber == "CS0535");
            // A failed compile keeps the last working instance.
            Assert.Same(good, script.CompiledInstance);
        }

        [Fact]
        public void FunctionNodeCreatedBySystemNameComputesItsMethodOnItsOutput()
        {
            var app = new AppSession();
            var assemblies = new AssemblyLister();
            assemblies.AddDomain();
            var functions = new FunctionNodeLister(assemblies, app.Root.RootContainer.Resolve<INodeInstanceProvider>());
            functions.Scan();
            // A void method is listed too (it gets no output), and does not stop the scan.
            Assert.Contains(functions.Nodes, n => n.SystemName == "ResetRuntimeFunctions");

            var fn = new Node("subtract", 0, 0);
            app.Automaton.CreateNode(functions.Nodes.Single(n => n.SystemName == "SubtractRuntimeFunctions"), fn);
            // Feeds 5 into a and 2 into b, so Output should read 5 - 2 = 3.
            foreach (var input in new[] { new { Pin = "a", Value = 5.0f }, new { Pin = "b", Value = 2.0f } })
            {
                var v = new Node("v", 0, 0);
                app.Automaton.CreateNode(app.Project.NodeLister.FindBySystemName("flt.automaton.value"), v);
                ((INodeParameter<float>)v.NodeContainer.GetParameter("Value")).Value = input.Value;
                Assert.True(Link.CanCreate(v.FindPin("Output"), fn.FindPin(input.Pin)));
                app.Automaton.AddLink(v.FindPin("Output"), fn.FindPin(input.Pin));
            }

            app.Automaton.watchedNode = fn;
            app.Frame(0.0f);
            Assert.Equal(3.0f, ((GenericDataSourcePin<float>)fn.FindPin("Output").RawInstance).Value);

            // A wrapped method gets a pin per parameter, an out one as an output, and a void one no result pin.
            var host = app.CreateNode(app.Automaton, "flt.automaton.value");
            var wrapped = new AutomatonFunctionNode();
            wrapped.AssignContainer((IAutomatonNodeContainer)host.NodeContainer);
            // Halve's whole parameter becomes an input pin and its out half an output pin; the
            // pins are checked after Reset is also assigned.
            wrapped.AssignMethod(typeof(RuntimeTests).GetMethod(nameof(Halve)));
            wrapped.AssignMethod(typeof(RuntimeFunctions).GetMethod(nameof(RuntimeFunctions.Reset)));
            Assert.IsType<GenericDataSinkPin<float>>(host.FindPin("whole").RawInstance);
            Assert.IsType<GenericDataSourcePin<float>>(host.FindPin("half").RawInstance);
        }

        /// <summary>
        /// Writes half of whole to the out parameter and returns true.
        /// </summary>
        public static bool Halve(float whole, out float half)
        {
            half = whole / 2;
            return true;
        }

        [Fact]
        public void PadAndSpaceMouseReadAsDisconnected()
        {
            var pad = new XBoxController();
            // With no controller attached, the state reads as disconnected with every button and
            // axis at zero, and Vibrate on it must not throw.
            var state = pad.GetState();
            Assert.False(state.Connected);
            Assert.False(state.Buttons.A || state.DPad.Up || state.Shoulders.Left || state.Start);
            Assert.Equal(Vector2.Zero, state.LeftThumb);
            Assert.Equal(Vector2.Zero, state.Trigger);
            pad.Vibrate(0.5f, 1.0f);

            var container = new CompositionRoot().RootContainer;
            var mouse = new SpaceMouseState(container.Resolve<SpaceMouse>());
            Assert.Equal(Vector3.Zero, mouse.Position);
            Assert.Equal(Vector3.Zero, mouse.Rotation);
            container.Dispose();
        }

        [Fact]
        public void FluidStepDrawsItsPassesWithTheConstantsOfItsSettings()
        {
            var container = new CompositionRoot().RootContainer;
            var device = container.Resolve<RenderDevice>();
            var context = container.Resolve<RenderContext>();
            // These settings make each option add its pass: Buoyancy adds a draw, and Iterations =
            // 3 gives three Jacobi draws.
            var solver = new FluidSolver2d(device, ShaderManager.Instance)
            {
                TimeStep = 0.1f, GradientScale = 2.0f, Iterations = 3, Buyoancy = true, ImpulseVelocity = true,
            };
            solver.SetSize(64, 32, false);
            IDxTexture2D[] emitted = null;
            solver.EmitDelegate = (ctx, t, d, v) => emitted = new[] { t, d, v };

            solver.Apply(context);

            // Expected pass order: advection, buoyancy, divergence, one Jacobi per iteration, then
            // the gradient subtraction.
            Assert.Equal(new[] { "Advect", "Advect", "Advect", "Buoyancy", "Divergence", "Jacobi", "Jacobi", "Jacobi", "SubstractGradient" },
                context.Context.Draws.Select(d => d.TechniqueName));
            var fx = context.Context.Draws[0].Effect;
            Assert.Equal("misc.fluids.Fluid2d", fx.Name);
            Assert.Equal(0.1f, (float)fx.BySemantic["TIMESTEP"]);
            Assert.Equal(1.8f, (float)fx.BySemantic["GRADIENTSCALE"], 5);
            Assert.Equal(-1.5625f, (float)fx.BySemantic["ALPHA"]);
            Assert.Equal(0.4f, (float)fx.BySemantic["INVCELLSIZE"]);
            // The inverse texture size is 1 / 64 by 1 / 32, matching the 64 × 32 size set above.
            Assert.Equal(new Vector2(1.0f / 64, 1.0f / 32), (Vector2)fx.BySemantic["INVTEXTURESIZE"]);

            var pushed = context.RenderTargetStack.History;
            // Every target pushed during the step has that size.
            Assert.All(pushed.SelectMany(p => p).Cast<DX11RenderTarget2D>(), rt => Assert.True(rt.Width == 64 && rt.Height == 32));
            // The emitter writes the three pushed targets while reading the current ones.
            var emit = pushed[4];
            Assert.Equal(3, emit.Length);
            Assert.Empty(emit.Intersect(emitted.Cast<IDxRenderTarget>()));
            // The last pass's target holds the velocity the next step reads.
            Assert.Same(pushed.Last()[0], solver.velocity1);
            // Every push was popped, leaving the stack empty.
            Assert.Equal(0, context.RenderTargetStack.Count);

            solver.SetSize(32, 32, false);
            // Resizing disposes every target created for the previous size.
            Assert.All(pushed.SelectMany(p => p).Cast<DX11RenderTarget2D>(), rt => Assert.True(rt.IsDisposed));
        }

        [Fact]
        public void GridHashIsClearedAndBuiltForItsSize()
        {
            var container = new CompositionRoot().RootContainer;
            var device = container.Resolve<RenderDevice>();
            var context = container.Resolve<RenderContext>();
            var hash = new LinkedList3D();
            hash.Initialize(device, ShaderManager.Instance);
            // A grid of 16 cells per side, holding 100 elements.
            hash.SetSize(16, 100);

            hash.Apply(context, DX11StructuredBuffer.CreateWriteable<Vector3>(device, 100), Matrix.Identity, 100);

            // One offset per cell, 16 × 16 × 16 = 4096, and one link per element, eight bytes
            // each.
            Assert.Equal(16 * 16 * 16, hash.OffsetBuffer.ElementCount);
            Assert.Equal(100, hash.LinkBuffer.ElementCount);
            Assert.Equal(8, hash.LinkBuffer.Stride);
            // A single unordered view clear, setting all four components to -1.
            Assert.Equal(new Int4(-1, -1, -1, -1), context.Context.UnorderedViewClears.Single().Values);
            var dispatch = context.Context.Dispatches.Single();
            Assert.Equal("BuildHash", dispatch.TechniqueName);
            // The build is a single dispatch of 2 × 1 × 1 groups for the 100 elements.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { dispatch.X, dispatch.Y, dispatch.Z });
            Assert.Equal(16, (int)dispatch.Effect.BySemantic["GRIDCELLSIZE"]);
            Assert.Equal("misc.linkedlist.LinkedListHash3d", dispatch.Effect.Name);
        }
    }
}
