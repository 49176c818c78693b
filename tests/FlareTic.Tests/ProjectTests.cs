/*
 * Exercises project editing through AppSession: nodes are built with the Create helper, parameters
 * are exposed as outlets in the automaton patch and driven from value nodes, and results are
 * checked by running frames. Two tests save a project into a fresh temporary directory and load it
 * into a second AppSession, comparing the files written and the restored nodes, links, converters,
 * timeline tracks and proxies. Other tests copy and paste selections through JSON and wire the
 * command factories to an UndoRedoStack. Another checks that unexposing a parameter stops its
 * outlet from driving it.
 */
using System;
using System.IO;
using System.Linq;
using EvveTo.Modules.SubShaders;
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.Commands;
using FlareTic.Core.Engine.Converters;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Core.Persister;
using FlareTic.Graph.Actions;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using FlareTic.Graph.Model.Automaton;
using FlareTic.Nodes.RootPatch;
using SharpDX;
using Xunit;

namespace FlareTic.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// Minimal ISaveLabel assigned to the project before each Save in these tests; it only
        /// stores a time.
        /// </summary>
        private class SaveLabel : ISaveLabel
        {
            public DateTime LastSaveTime { get; set; }
        }

        /// <summary>
        /// The editor's command factories.
        /// </summary>
        private class Commands : INodeCommandsAggregate
        {
            /// <summary>
            /// Each factory is a lambda that closes over the project p, so every command built
            /// through NodeCommandsFactory acts on that same project.
            /// </summary>
            public Commands(Project p)
            {
                AddNode = (patch, args) => new AddNodeCommand(p, patch, args);
                MoveNode = (node, args) => new MoveNodeCommand(p, node, args);
                Connect = (patch, link) => new ConnectCommand(p, patch, link);
                Disconnect = (patch, link) => new DisconnectCommand(p, patch, link);
            }

            public Func<IInternalPatch, AddNodeCommandArgs, AddNodeCommand> AddNode { get; }
            public Func<Node, MoveNodeArgs, MoveNodeCommand> MoveNode { get; }
            public Func<IInternalPatch, Link, ConnectCommand> Connect { get; }
            public Func<IInternalPatch, Link, DisconnectCommand> Disconnect { get; }
        }

        /// <summary>
        /// Makes a node with the given name at position (10, 20), then lets the patch create it
        /// from the definition the project's NodeLister finds for systemname. The undo test's move
        /// relies on that starting position.
        /// </summary>
        private static Node Create(AbstractPatch patch, AppSession app, string systemname, string name)
        {
            var node = new Node(name, 10, 20);
            patch.CreateNode(app.Project.NodeLister.FindBySystemName(systemname), node);
            return node;
        }

        /// <summary>
        /// Picks the single automaton outlet whose exposed parameter has the given name. Outlets
        /// with a null ep are skipped, and Single throws when none or several match.
        /// </summary>
        private static Node Outlet(AppSession app, string paramname)
        {
            return (Node)app.Automaton.Nodes.Single(n => n.NodeInstance is AutomatonOutletNodeInstance o && o.ep != null && o.ep.RawParameter.Name == paramname);
        }

        [Fact]
        public void ProjectSavesAndLoadsBack()
        {
            var app = new AppSession();
            var window = Create(app.RootPatch, app, "flt.root.dx11.window", "Window");
            var scene = Create(app.RootPatch, app, "flt.root.dx11.scengraph", "Scene");
            // Registers the scene's inner patch with the project; the saved files checked below
            // include one .flp named after the scene's id.
            app.Project.AddPatch(scene, scene.AsPatch.Patch);
            var camera = Create((AbstractPatch)scene.AsPatch.Patch, app, "flt.dx11.sg.polarcamera", "Camera");
            camera.NodeContainer.SetParameter("Distance", "7");
            var script = Create((AbstractPatch)scene.AsPatch.Patch, app, "flt.dx11.sg.scripts.subshader", "Script");
            ((IScriptNodeInstance)script.NodeInstance).Code = "// sub-shader";
            var value = Create(app.Automaton, app, "flt.automaton.value", "Value");
            value.NodeContainer.SetParameter("Value", "20");
            var spline = Create(app.Automaton, app, "flt.automaton.splinetrack", "Spline");

            app.Project.ExposeParameter(camera, camera.NodeContainer.GetParameter("Distance"), false);
            app.Project.ExposeParameter(spline, spline.NodeContainer.GetParameter("Track"), false);
            AppSession.Connect(app.Automaton, value, "Output", Outlet(app, "Distance"), "Distance");
            // The Track link gets a StringFormatConverter whose single parameter is the format
            // string set next. The Distance link's converter is not inspected.
            var formatted = AppSession.Connect(app.Automaton, value, "Output", Outlet(app, "Track"), "Track");
            var format = (INodeParameter)((StringFormatConverter)formatted.Converter).Parameters.Single();
            format.SetValueAsString("0.0");
            // Keys at time 0 (value 10) and time 4 (value 50) animate the value node's Value
            // parameter; the loaded frames below show the track's value, not the 20 set above.
            var track = app.Timeline.RegisterTrack(app.Project, value, value.NodeContainer.GetParameter("Value"));
            track.AddKeyFrame(new Keyframe<float>(0.0f, 10.0f));
            track.AddKeyFrame(new Keyframe<float>(4.0f, 50.0f));

            // A fresh GUID-named directory keeps test runs from seeing each other's files.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            app.Project.SaveLabel = new SaveLabel();
            app.Project.Save(Path.Combine(dir, "root.flt"));

            // Expected layout: the root file, the automaton patch, one file per sub-patch and per
            // script node named by id, the timeline, and one state file per outlet under the state
            // folder.
            var written = new[] { "root.flt", "automaton.flp", scene.Id + ".flp", script.Id + ".cs", "timeline.json",
                Path.Combine("state", Outlet(app, "Distance").Id + ".state"), Path.Combine("state", Outlet(app, "Track").Id + ".state") };
            // Both sides are sorted, so enumeration order does not matter. Substring drops the
            // directory and its separator to give relative paths, and the comparison fails on any
            // extra or missing file.
            Assert.Equal(written.OrderBy(f => f), Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f));

            var loaded = new AppSession();
            loaded.Load(new WindowsFileSystem(dir));

            Assert.IsType<RenderWindowNode>(loaded.Project.FindNode(window.Id).NodeInstance);
            var scene2 = loaded.Project.FindNode(scene.Id);
            var camera2 = loaded.Project.FindNode(camera.Id);
            // The same instance shows the camera was reattached inside the loaded scene's patch.
            Assert.Same(scene2.AsPatch.Patch, camera2.ParentPatch);
            Assert.Equal("// sub-shader", ((IScriptNodeInstance)loaded.Project.FindNode(script.Id).NodeInstance).Code);
            Assert.Equal("20", loaded.Project.FindNode(value.Id).NodeContainer.GetParameter("Value").Persist);
            var distance = camera2.NodeContainer.GetParameter("Distance");
            Assert.Equal("7", distance.Persist);
            Assert.True(loaded.Project.IsExposed(distance));
            // The two links are the value node to the Distance outlet and the value node to the
            // Track outlet.
            Assert.Equal(2, loaded.Automaton.Links.Count());
            var formatted2 = loaded.Automaton.FindLink(loaded.Project.FindNode(value.Id).FindPin("Output"), Outlet(loaded, "Track").FindPin("Track"));
            // The converter's format parameter survives the round trip as "0.0".
            Assert.Equal("0.0", ((INodeParameter)((StringFormatConverter)formatted2.Converter).Parameters.Single()).Persist);
            // There is exactly one timeline track, and it is tied back to the value node by id.
            var track2 = loaded.Timeline.Timeline.Groups.SelectMany(g => g.Tracks).Single();
            Assert.Equal(value.Id, track2.NodeId);
            Assert.Equal(new[] { 10.0f, 50.0f }, track2.RawKeyFrames.Select(k => ((Keyframe<float>)k).Value));

            loaded.Frame(2.0f);
            // 30 is halfway from 10 at time 0 to 50 at time 4, so at time 2 the expectation
            // matches a straight line between the keys. The Distance outlet carries that value
            // into the camera.
            Assert.Equal(30.0f, (float)distance.RawValue);
            // The Track outlet receives the same 30 as a string formatted with "0.0".
            Assert.Equal("30.0", loaded.Project.FindNode(spline.Id).NodeContainer.GetParameter("Track").RawValue);
            // The loaded outlet lets go of the parameter, takes it back as the loader exposes it,
            // and lets go again.
            loaded.Project.UnexposeParameter(distance);
            loaded.Frame(4.0f);
            // At time 4 the track gives 50, so distance staying at 30 shows the unexposed
            // parameter is no longer driven.
            Assert.Equal(30.0f, (float)distance.RawValue);
            loaded.Project.ExposeParameter(camera2, distance, true);
            var outlet = (AutomatonOutletNodeInstance)Outlet(loaded, "Distance").NodeInstance;
            loaded.Project.UnexposeParameter(distance);
            Assert.Null(outlet.ep);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PastedSelectionGetsNewIdsAndKeepsItsLink()
        {
            var app = new AppSession();
            var value = Create(app.Automaton, app, "flt.automaton.value", "Value");
            value.NodeContainer.SetParameter("Value", "5");
            var vector = Create(app.Automaton, app, "flt.automaton.vector3", "Vector");
            var link = AppSession.Connect(app.Automaton, value, "Output", vector, "X");
            app.Automaton.Selection.Select(new INode[] { value, vector }, new ILink[] { link });

            // Copy and paste within one patch: the selection is serialized to a JSON string and
            // applied back, which adds copies beside the originals.
            var copied = JsonSelection.Serialize(app.Project, app.Automaton.Selection);
            JsonSelection.ApplyToPatch(JsonSelection.LoadFromString(copied), app.Automaton, app.Project.Context, app.Project);

            // After the paste, the patch's selection holds the new nodes and link, and the
            // following assertions read them from there.
            var pasted = app.Automaton.Selection.SelectedNodes.Cast<Node>().ToList();
            Assert.Equal(4, app.Automaton.Nodes.Count());
            // Two originals plus two pasted nodes make four; Except leaves only the two ids not
            // shared with the originals.
            Assert.Equal(2, pasted.Select(n => n.Id).Except(new[] { value.Id, vector.Id }).Count());
            var pastedlink = app.Automaton.Selection.SelectedLinks.Single();
            // The pasted link's source carries the Value of 5 that was copied.
            Assert.Equal("5", ((Node)pastedlink.Source.ParentNode).NodeContainer.GetParameter("Value").Persist);
            Assert.Contains(pastedlink.Sink.ParentNode, pasted);
            // The original link stays, so the pasted one makes two.
            Assert.Equal(2, app.Automaton.Links.Count());

            // A cut script node is pasted back with its own code.
            var sg = app.CreateSceneGraph();
            var script = Create(sg, app, "flt.dx11.sg.scripts.subshader", "Script");
            sg.Selection.Select(new INode[] { script }, new ILink[0]);
            // The selection is serialized before RemoveNode, so the JSON still holds the script
            // node and its code after the node is gone from the patch.
            var cut = JsonSelection.Serialize(app.Project, sg.Selection);
            sg.RemoveNode(script);
            JsonSelection.ApplyToPatch(JsonSelection.LoadFromString(cut), sg, app.Project.Context, app.Project);
            // Only the pasted node remains, and it comes back as a script node.
            Assert.True(((Node)sg.Nodes.Single()).IsScript);
        }

        [Fact]
        public void EditCommandsUndoAndRedo()
        {
            var app = new AppSession();
            var patch = app.Automaton;
            var stack = patch.CommandManager = new UndoRedoStack();
            // The editor hands the patch's execute/undo pairs to its stack.
            patch.NewCommand += (s, t) => stack.ExecuteCommand(new DelegateUndoCommand(t.Item1, t.Item2));
            // Commands are built through the factory as the editor does, rather than constructed
            // directly.
            var factory = new NodeCommandsFactory(new Commands(app.Project));

            var uid = Guid.NewGuid();
            // Execute raises NewCommand, so the add lands on the stack and can be undone.
            factory.GetAddNodeCommand(patch, new AddNodeCommandArgs() { uid = uid, SystemName = "flt.automaton.value" }).Execute();
            Assert.IsType<FlareTic.Nodes.Automaton.ValueNode>(patch.FindNode(uid).NodeInstance);
            stack.Undo();
            // Undo removes the node with this uid, and Redo brings back a node under the same uid.
            Assert.Null(patch.FindNode(uid));
            stack.Redo();
            var value = patch.FindNode(uid);
            Assert.NotNull(value);
            // A command with no undo of its own still runs through the stack.
            var added = Guid.NewGuid();
            stack.ExecuteCommand(factory.GetAddNodeCommand(patch, new AddNodeCommandArgs() { uid = added, SystemName = "flt.automaton.value" }));
            Assert.NotNull(patch.FindNode(added));

            var vector = Create(patch, app, "flt.automaton.vector3", "Vector");
            var x = vector.FindPin("X");
            stack.ExecuteCommand(factory.GetConnectCommand(patch, new Link(value.FindPin("Output"), x)));
            // Connect marks the sink pin as connected and adds exactly one link.
            Assert.True(x.IsConnected && patch.Links.Count() == 1);
            stack.Undo();
            Assert.False(x.IsConnected || patch.Links.Any());
            stack.Redo();
            Assert.True(x.IsConnected && patch.Links.Count() == 1);

            stack.ExecuteCommand(factory.GetDisconnectCommand(patch, (Link)patch.Links.Single()));
            Assert.False(x.IsConnected || patch.Links.Any());
            stack.Undo();
            Assert.True(x.IsConnected && patch.Links.Count() == 1);
            stack.Redo();
            Assert.False(x.IsConnected || patch.Links.Any());
            // Before these steps the stack holds a connect and then a disconnect. The first Undo
            // reverses the disconnect, so the pins are linked; the second reverses the connect, so
            // they are unlinked. The two Redos then replay the connect and the disconnect in turn.
            stack.Undo();
            stack.Undo();
            Assert.False(x.IsConnected || patch.Links.Any());
            stack.Redo();
            Assert.True(x.IsConnected && patch.Links.Count() == 1);
            stack.Redo();
            Assert.False(x.IsConnected || patch.Links.Any());

            // OrigX and OrigY match the (10, 20) where Create placed the node, so Undo returns it
            // there.
            stack.ExecuteCommand(factory.GetMoveNodeCommand(patch, vector, new MoveNodeArgs() { X = 100, Y = 60, OrigX = 10, OrigY = 20 }));
            Assert.Equal(new[] { 100.0f, 60.0f }, new[] { vector.PositionX, vector.PositionY });
            stack.Undo();
            Assert.Equal(new[] { 10.0f, 20.0f }, new[] { vector.PositionX, vector.PositionY });
            stack.Redo();
            Assert.Equal(new[] { 100.0f, 60.0f }, new[] { vector.PositionX, vector.PositionY });

            // A node left of the origin snaps to its nearest cell; zooming far out keeps a zoom.
            Assert.Equal(new Vector2(-40, 20), patch.Snap.SnapPoint(new Vector2(-33, 27)));
            // Twenty-five zoom-out steps of -120 each; ZoomValue must still be above zero
            // afterwards.
            for (int i = 0; i < 25; i++)
                patch.ZoomPan.Zoom(-120);
            Assert.True(patch.ZoomPan.ZoomValue > 0);
        }

        [Fact]
        public void ExposedParameterFollowsItsOutletUntilUnexposed()
        {
            var app = new AppSession();
            var scene = Create(app.RootPatch, app, "flt.root.dx11.scengraph", "Scene");
            var camera = Create((AbstractPatch)scene.AsPatch.Patch, app, "flt.dx11.sg.polarcamera", "Camera");
            var distance = camera.NodeContainer.GetParameter("Distance");
            var value = Create(app.Automaton, app, "flt.automaton.value", "Value");
            value.NodeContainer.SetParameter("Value", "12");

            // Exposing adds a Distance outlet to the automaton, and the link below feeds it from
            // the value node.
            app.Project.ExposeParameter(camera, distance, false);
            AppSession.Connect(app.Automaton, value, "Output", Outlet(app, "Distance"), "Distance");
            app.Frame(0.0f);
            // After one frame, the camera's distance takes the value node's 12.
            Assert.Equal(12.0f, (float)distance.RawValue);

            app.Project.UnexposeParameter(distance);
            value.NodeContainer.SetParameter("Value", "30");
            app.Frame(0.0f);
            // Distance is still 12 after Value changes to 30, because once the parameter is
            // unexposed, frames no longer write into it.
            Assert.Equal(12.0f, (float)distance.RawValue);

            // An enum parameter gets an outlet too.
            var op = Create((AbstractPatch)scene.AsPatch.Patch, app, "flt.sg.operatorfunctionoperators.Absolute", "Operator");
            app.Project.ExposeParameter(op, op.NodeContainer.GetParameter("Mode"), false);
            // The outlet's input pin is typed by the enum itself.
            Assert.IsType<GenericDataSinkPin<eOperatorMode>>(Outlet(app, "Mode").FindPin("Mode").RawInstance);
        }

        [Fact]
        public void ProxyNodeMirrorsANodeAndComesBackFromFile()
        {
            var app = new AppSession();
            var scene = Create(app.RootPatch, app, "flt.root.dx11.scengraph", "Scene");
            app.Project.AddPatch(scene, scene.AsPatch.Patch);
            var camera = Create((AbstractPatch)scene.AsPatch.Patch, app, "flt.dx11.sg.polarcamera", "Camera");
            var value = Create(app.Automaton, app, "flt.automaton.value", "Value");
            value.NodeContainer.SetParameter("Value", "12");

            // ExposeNode puts a proxy node for the camera into the automaton, and the value node
            // is linked straight to its Distance pin.
            app.Automaton.ExposeNode(camera, false);
            var proxy = (Node)app.Automaton.Nodes.Single(n => n.NodeInstance is AutomatonProxyNodeInstance);
            AppSession.Connect(app.Automaton, value, "Output", proxy, "Distance");
            app.Frame(0.0f);
            Assert.Equal(12.0f, (float)camera.NodeContainer.GetParameter("Distance").RawValue);

            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            app.Project.SaveLabel = new SaveLabel();
            app.Project.Save(Path.Combine(dir, "root.flt"));
            var loaded = new AppSession();
            loaded.Load(new WindowsFileSystem(dir));

            var proxy2 = (AutomatonProxyNodeInstance)loaded.Project.FindNode(proxy.Id).NodeInstance;
            // The reloaded proxy points at the camera's id.
            Assert.Equal(camera.Id, proxy2.NodeId);
            loaded.Project.FindNode(value.Id).NodeContainer.SetParameter("Value", "30");
            loaded.Frame(0.0f);
            // Changing the loaded value to 30 reaches the reloaded camera through the proxy in one
            // frame.
            Assert.Equal(30.0f, (float)loaded.Project.FindNode(camera.Id).NodeContainer.GetParameter("Distance").RawValue);
            Directory.Delete(dir, true);
        }
    }
}
