/*
 * Drives node graphs through whole player frames and checks what they produce. Nodes are created
 * by system name in the automaton, the root patch or a scene-graph sub-patch. They are linked pin
 * to pin and configured with string parameters, and then AppSession.Frame evaluates the graph.
 * Results are read from output pins through Source. GPU work is read from the dispatches and draws
 * recorded on the RenderContext that the container resolves. One test swaps the process-wide
 * shader cache and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using EvveTo;
using EvveTo.Particles;
using FeralTic.DX11;
using FeralTic.DX11.Geometry;
using FeralTic.DX11.Resources;
using FlareTic.API.DX11;
using FlareTic.App.Bootstrapper;
using FlareTic.Core.DX11.Utils;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using FlareTic.Graph.Model.DX11;
using FlareTic.Graph.Model.Root;
using SharpDX;
using SharpDX.DXGI;
using Xunit;

namespace FlareTic.Tests
{
    public class NodeTests
    {
        [Fact]
        public void AutomatonNodesPassValuesDownstreamInTheSameFrame()
        {
            var app = new AppSession();
            var value = app.CreateNode(app.Automaton, "flt.automaton.value");
            var vector = app.CreateNode(app.Automaton, "flt.automaton.vector3");
            var split = app.CreateNode(app.Automaton, "flt.automaton.3dsplit");

            // No converter makes a Vector3 of a float.
            Assert.False(Link.CanCreate(value.FindPin("Output"), split.FindPin("Input")));
            // The float goes into the Y input of the vector node, so the split node sees (0, 4.5,
            // 0).
            AppSession.Connect(app.Automaton, value, "Output", vector, "Y");
            AppSession.Connect(app.Automaton, vector, "Output", split, "Input");

            value.NodeContainer.SetParameter("Value", "4.5");
            // None of the three evaluates on its own; the watched node is evaluated each frame,
            // pulling its upstream nodes first.
            app.Automaton.watchedNode = split;
            app.Frame(0);

            // X reads 0 because only Y is fed.
            Assert.Equal(4.5f, Source<float>(split, "Y").Value);
            Assert.Equal(0.0f, Source<float>(split, "X").Value);
        }

        [Fact]
        public void SceneGraphNodeRunsItsSubPatchOnceAFrameAndTheCameraFollowsItsParameters()
        {
            var app = new AppSession();
            var scene = app.CreateSceneGraph();
            var camera = app.CreateNode(scene, "flt.dx11.sg.polarcamera");
            var emitter = app.CreateNode(scene, "flt.dx11.sg.particles.emit.random");
            var system = app.CreateNode(scene, "flt.dx11.sg.particles.system");
            AppSession.Connect(scene, emitter, "Emitter", system, "Emitter");
            emitter.NodeContainer.SetParameter("Enabled", "1");
            emitter.NodeContainer.SetParameter("Count", "10");

            camera.NodeContainer.SetParameter("Distance", "20");
            camera.NodeContainer.SetParameter("Yaw", "0.5");
            // Both frames use the same time, so the emitted count tells how many times the
            // sub-patch ran.
            app.Frame(0);
            app.Frame(0);

            // One emit of 10 per evaluation of the sub-patch.
            Assert.Equal(20, Source<ParticleSystem>(system, "Particles").Value.EmittedCount);
            // The camera orbits its target at Distance, turned by Yaw.
            var eye = Source<ICameraObject>(camera, "Camera").Value.InverseView.TranslationVector;
            // With Distance 20 and Yaw 0.5 the eye is at (-20·sin 0.5, 0, -20·cos 0.5), about
            // (-9.589, 0, -17.552).
            Assert.Equal(-20 * (float)Math.Sin(0.5), eye.X, 4);
            Assert.Equal(0, eye.Y, 4);
            Assert.Equal(-20 * (float)Math.Cos(0.5), eye.Z, 4);
        }

        [Fact]
        public void ParticleSystemEmitsIntoItsRingAndAppliesBothBehaviours()
        {
            var app = new AppSession();
            var scene = app.CreateSceneGraph();
            var emitter = app.CreateNode(scene, "flt.dx11.sg.particles.emit.random");
            var brownian = app.CreateNode(scene, "flt.dx11.sg.particles.fx.brownian");
            var gravity = app.CreateNode(scene, "flt.dx11.sg.particles.fx.gravity");
            var system = app.CreateNode(scene, "flt.dx11.sg.particles.system");
            AppSession.Connect(scene, emitter, "Emitter", system, "Emitter");
            AppSession.Connect(scene, brownian, "Behaviour", system, "Behaviour");
            AppSession.Connect(scene, gravity, "Behaviour", system, "Behaviour 2");
            emitter.NodeContainer.SetParameter("Enabled", "1");
            emitter.NodeContainer.SetParameter("Count", "30");
            // A ring of zero particles is refused: setting Count to 0 throws.
            Assert.ThrowsAny<Exception>(() => system.NodeContainer.SetParameter("Count", "0"));
            system.NodeContainer.SetParameter("Count", "100");
            system.NodeContainer.SetParameter("Enable Size", "1");
            gravity.NodeContainer.SetParameter("Gravity", "0;-2;0");
            brownian.NodeContainer.SetParameter("Enabled", "1");
            gravity.NodeContainer.SetParameter("Enabled", "1");
            // The system object is fetched once before the frames, and the test expects that same
            // instance to keep counting across them.
            var particles = Source<ParticleSystem>(system, "Particles").Value;

            var ring = new List<Tuple<int, int>>();
            for (int i = 0; i < 5; i++)
            {
                app.Frame(0);
                ring.Add(Tuple.Create(particles.EmittedCount, particles.CurrentEmitOffset));
            }

            // With room for 100 and 30 emitted a frame, the offset advances to 30, 60 and 90. It
            // then wraps: 120 - 100 = 20, with the count held at 100. The next frame brings it to
            // 50.
            Assert.Equal(new[] { Tuple.Create(30, 30), Tuple.Create(60, 60), Tuple.Create(90, 90), Tuple.Create(100, 20), Tuple.Create(100, 50) }, ring);
            // The dispatch list lives on the container's RenderContext, and the frames above have
            // recorded into it.
            var dispatches = app.Root.RootContainer.Resolve<RenderContext>().Context.Dispatches;
            var applied = dispatches.Where(d => d.Effect.Name.StartsWith("particles.compute.behaviours.")).ToList();
            // In each of the five frames, Brownian (linked to "Behaviour") is applied before
            // Gravity (linked to "Behaviour 2").
            Assert.Equal(Enumerable.Repeat(new[] { "particles.compute.behaviours.Brownian", "particles.compute.behaviours.Gravity" }, 5).SelectMany(n => n),
                applied.Select(d => d.Effect.Name));
            // The last frame covers the 100 emitted particles in groups of 64.
            Assert.Equal(2, applied.Last().X);
            // The Gravity parameter string "0;-2;0" arrives in the effect's GRAVITY variable as a
            // Vector3.
            Assert.Equal(new Vector3(0, -2, 0), applied.Last().Effect.GetBySemantic("GRAVITY"));

            // A disabled behaviour is skipped even though it is still linked, so the last
            // behaviour dispatch is Brownian's.
            gravity.NodeContainer.SetParameter("Enabled", "0");
            app.Frame(0);
            Assert.Equal("particles.compute.behaviours.Brownian", dispatches.Last(d => d.Effect.Name.StartsWith("particles.compute.behaviours.")).Effect.Name);

            // Effects registered on the system directly: the last partial group of 64 is dispatched
            // too, the 32 of a deferred or distance-field emit make one group (the latter placed by
            // an identity transform), and the sizer runs with sizes enabled.
            var device = app.Root.RootContainer.Resolve<RenderDevice>();
            var box = new BoxCollider();
            var plane = new PlaneCollider();
            var field = new Field2d();
            var deferred = new DefferedEmitter();
            var sdf = new DistanceFieldEmitter();
            var sizer = new ParticleSizer();
            // Each effect is initialised with the session's device and the shared shader manager
            // before it is registered.
            box.Initialize(device, ShaderManager.Instance);
            plane.Initialize(device, ShaderManager.Instance);
            field.Initialize(device, ShaderManager.Instance);
            deferred.Initialize(device, ShaderManager.Instance);
            sdf.Initialize(device, ShaderManager.Instance);
            sizer.Initialize(device, ShaderManager.Instance);
            // Only these four are enabled here, yet the field and the sizer are still expected to
            // dispatch below.
            box.Properties.Enabled = plane.Properties.Enabled = deferred.Properties.Enabled = sdf.Properties.Enabled = true;
            // The distance-field emitter gets the 16×16×4 Volume defined below, whose ShaderView
            // is null.
            sdf.Properties.Texture = new Volume();
            // One 16×16 render target serves as the field texture and as the deferred emitter's
            // colour and depth textures.
            var texture = new DX11RenderTarget2D(device, 16, 16, new SampleDescription(1, 0), Format.R8G8B8A8_UNorm);
            field.Properties.FieldTexture = deferred.Properties.ColorTexture = deferred.Properties.DepthTexture = texture;
            particles.RegisterCollider(box);
            particles.RegisterCollider(plane);
            particles.RegisterBehaviour(field);
            particles.RegisterBehaviour(sizer);
            particles.RegisterEmitter(deferred);
            particles.RegisterEmitter(sdf);
            // Clearing drops the earlier frames' dispatches, so the asserts below see only this
            // frame.
            dispatches.Clear();
            app.Frame(0);
            // The box collider, the plane collider and the 2D field each dispatch ceil(100 / 64) =
            // 2 groups over the full ring.
            Assert.Equal(new[] { 2, 2, 2 }, dispatches.Where(d => d.Effect.Name.EndsWith("Collider") || d.Effect.Name.EndsWith("ForceField2d")).Select(d => d.X));
            Assert.Equal(1, dispatches.Last(d => d.Effect.Name.EndsWith("DefferedEmitter")).X);
            var sdfEmit = dispatches.Last(d => d.Effect.Name.EndsWith("SdfEmitter"));
            Assert.Equal(1, sdfEmit.X);
            Assert.Equal(Matrix.Identity, sdfEmit.Effect.GetBySemantic("SDFTRANSFORM"));
            Assert.Contains(dispatches, d => d.Effect.Name == "particles.compute.behaviours.ParticlesSizer");

            // Removing the node releases the system's buffers.
            var position = (DX11StructuredBuffer)particles.PositionBuffer;
            // The buffer was taken above so that its disposal can be checked once the node is
            // gone.
            scene.RemoveNode(system);
            Assert.True(position.IsDisposed);
        }

        [Fact]
        public void DecimateComposesItsHostShaderFromLibraryFunctionsAndHandsOnTheStreamOut()
        {
            var app = new AppSession();
            // The shader cache is process-wide, so the old one is kept and put back in the finally
            // block even when an assert fails.
            var previous = ShaderManager.Instance.ShaderCache;
            // Host and library code are short marker strings, so the composed code in the draw
            // below can be compared as text.
            ShaderManager.Instance.ShaderCache = new ShaderCache
            {
                { "modifiers.auto.Decimate.fx", "HOST[#include <subshaders.fxh>|#include <dispfunction.fxh>|#include <operator.fxh>|#include <direction.fxh>]" },
                { "subshaders.iqNoise.fxh", "<iqNoise>" },
                { "subshaders.gravity.fxh", "<gravity>" },
                { "subshaders.operators.fxh", "<operators>" },
            };
            try
            {
                var scene = app.CreateSceneGraph();
                var generator = app.CreateNode(scene, "flt.dx11.sg.generator.IcoSphere");
                var geometry = app.CreateNode(scene, "flt.dx11.sg.csg.system");
                var decimate = app.CreateNode(scene, "flt.dx11.sg.csmod.decimate");
                var noise = app.CreateNode(scene, "flt.sg.dispfunctioniqNoise.iqNoiseDisplace");
                var direction = app.CreateNode(scene, "flt.sg.directionfunctionGravity.Gravity");
                var op = app.CreateNode(scene, "flt.sg.operatorfunctionoperators.Absolute");

                // No node produces geometry (the generators are renderer stand-ins that produce
                // nothing), so the generator node is given an output holding a test-made geometry,
                // typed by its class: the IDxGeometry input takes it as it is.
                var input = new DX11VertexGeometry(app.Root.RootContainer.Resolve<RenderDevice>());
                ((ISceneGraphNodeContainer)generator.NodeContainer).CreateSource<DX11VertexGeometry>("Geometry").Value = input;

                AppSession.Connect(scene, generator, "Geometry", geometry, "Geometry");
                AppSession.Connect(scene, decimate, "Modifier", geometry, "Modifier");
                AppSession.Connect(scene, noise, "Function", decimate, "Displacer");
                AppSession.Connect(scene, direction, "Function", decimate, "Direction");
                AppSession.Connect(scene, op, "Function", decimate, "Operator");
                decimate.NodeContainer.SetParameter("ElementCount", "500");
                app.Frame(0);

                var context = app.Root.RootContainer.Resolve<RenderContext>().Context;
                // Single means the frame issues exactly one draw: the modifier pass over the input
                // geometry.
                var draw = context.Draws.Single();
                Assert.Same(input, draw.Geometry);
                Assert.Equal("modifiers.auto.Decimate", draw.Effect.Name);
                // Each include in the host is replaced. The subshaders.fxh include becomes the
                // three library files concatenated. The displacer, operator and direction includes
                // each become one call line, named after the linked function nodes.
                Assert.Equal("HOST[<iqNoise><gravity><operators>|dispamount = iqNoiseDisplace(p,iv);|dispamount = Operator(dispamount);|p = Displace(p,n,dispamount);]", draw.Effect.Code);
                // Mode 0 is the operator node's default, and linking an operator node and a
                // direction node turns on USE_OPERATOR and USE_DIRECTION.
                Assert.Equal(new[] { "OPERATOR_MODE=0", "USE_OPERATOR=1", "USE_DIRECTION=1" }, draw.Effect.Defines.Select(d => d.Name + "=" + d.Definition));

                // The input was drawn into a stream-out target, unbound afterwards; the output is
                // the geometry over that target.
                Assert.Equal(2, context.StreamOutput.History.Count);
                Assert.Null(context.StreamOutput.Targets);
                var output = (DX11VertexGeometry)Source<IDxGeometry>(geometry, "Geometry Out").Value;
                Assert.NotSame(input, output);
                // The output holds ElementCount vertices, the 500 set above.
                Assert.Equal(500, output.VerticesCount);

                op.NodeContainer.SetParameter("Mode", "AbsGreater");
                app.Frame(0);
                // After Mode is switched to AbsGreater, the next frame's draw carries
                // OPERATOR_MODE=4.
                Assert.Contains("OPERATOR_MODE=4", context.Draws.Last().Effect.Defines.Select(d => d.Name + "=" + d.Definition));
            }
            finally
            {
                ShaderManager.Instance.ShaderCache = previous;
            }
        }

        [Fact]
        public void EveryRegisteredTypeIsCreatedFromItsSystemName()
        {
            var app = new AppSession();
            var scene = app.CreateSceneGraph();
            var registry = app.Root.RootContainer.Resolve<TypeRegistry>();
            // TypeRegistry has no public list of its names.
            var names = ((Dictionary<string, Type>)typeof(TypeRegistry).GetField("nodeList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registry)).Keys;
            // Maps each patch type that a lister entry can name to the patch that nodes of that
            // type are created in. A type missing here raises KeyNotFoundException, which is
            // recorded as a failure.
            var patches = new Dictionary<Type, AbstractPatch>
            {
                { typeof(RootPatch), app.RootPatch },
                { typeof(AutomatonPatch), app.Automaton },
                { typeof(SceneGraphPatch), scene },
            };

            var failures = new List<string>();
            foreach (var name in names)
            {
                // Failures are collected instead of thrown, so one run lists every name that
                // cannot be created.
                try
                {
                    var node = app.CreateNode(patches[app.Project.NodeLister.FindBySystemName(name).PatchType], name);
                    // IsType requires the node's instance to be exactly the registered type, not a
                    // subclass.
                    Assert.IsType(registry.GetType(name), node.NodeInstance);
                }
                catch (Exception e)
                {
                    failures.Add(name + ": " + e.Message);
                }
            }

            // NotEmpty keeps the test from passing when no names were read.
            Assert.NotEmpty(names);
            Assert.Empty(failures);
        }

        /// <summary>
        /// Casts the pin's raw instance to the typed source pin, so asking for the wrong T fails
        /// with InvalidCastException.
        /// </summary>
        private static GenericDataSourcePin<T> Source<T>(Node node, string name)
        {
            return (GenericDataSourcePin<T>)node.FindPin(name).RawInstance;
        }

        /// <summary>
        /// A fixed 16×16×4 3D texture with no shader view and nothing to release.
        /// </summary>
        private class Volume : IDxTexture3D
        {
            public int Width { get { return 16; } }
            public int Height { get { return 16; } }
            public int Depth { get { return 4; } }
            public SharpDX.Direct3D11.ShaderResourceView ShaderView { get { return null; } }
            public void Dispose() { }
        }

        /// <summary>
        /// An IShaderCache over a dictionary, so it can be filled with collection-initializer
        /// syntax. GetCode returns null for a missing key rather than throwing.
        /// </summary>
        private class ShaderCache : Dictionary<string, string>, IShaderCache
        {
            public string GetCode(string key)
            {
                string code;
                return TryGetValue(key, out code) ? code : null;
            }
        }
    }
}
