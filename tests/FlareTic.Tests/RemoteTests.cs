/*
 * Tests the OSC side of the app. Patch actions and edit commands are turned into OSCMessages;
 * PatchActionsManager queues incoming messages with Append and applies them only on Flush.
 * Registered type converters turn values into messages. A DurationServer resolved from the
 * composition root reads a UDP bundle built by the local OSC 1.0 encoder (Bundle, Message, Text,
 * Int) and exposes each element under a key made from its address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Autofac;
using FlareTic.API;
using FlareTic.App.Bootstrapper;
using FlareTic.Core;
using FlareTic.Core.Engine.Converters;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.OSC;
using FlareTic.Core.States;
using FlareTic.Graph.Actions;
using SharpDX;
using Xunit;

namespace FlareTic.Tests
{
    public class RemoteTests
    {
        [Fact]
        public void PatchActionsFromMessagesChangeTheProject()
        {
            var app = new AppSession();
            var value = app.CreateNode(app.Automaton, "flt.automaton.value");
            var scene = app.CreateNode(app.RootPatch, "flt.root.dx11.scengraph");
            app.Project.AddPatch(scene, scene.AsPatch.Patch);
            var script = app.CreateNode((AbstractPatch)scene.AsPatch.Patch, "flt.dx11.sg.scripts.subshader");

            // The sender side: each action built from an edit gives the message a peer receives.
            var param = (INodeParameter<float>)value.NodeContainer.GetParameter("Value");
            // The message captures the value when it is built: 2.5 goes into it, then the
            // parameter is reset to 0 so the flush's effect can be seen.
            param.Value = 2.5f;
            var setparam = new NodeParameterAction();
            setparam.Initialize(value, param);
            var paramMessage = setparam.GetNetworkMessage();
            param.Value = 0.0f;
            var code = new ScriptCodeAction();
            code.Initialize(script, "public class Remote { }");
            var clientid = new SetClientIdAction();
            clientid.Initialize(7);
            var mode = new PatchModeAction();
            mode.Initialize(app.RootPatch, 1);
            var layout = new SetLayoutTransformAction();
            // The transform asserted later maps (1, 1) to (12, 7), that is 1 × 2 + 10 and 1 × 2 +
            // 5: a scale of (2, 2) followed by an offset of (10, 5).
            layout.Initialize(new Vector2(10, 5), new Vector2(2, 2));

            var manager = new PatchActionsManager(app.Project, new NodeOSCCommandsFactory());
            foreach (var msg in new[] { paramMessage, code.GetNetworkMessage(), clientid.GetNetworkMessage(), mode.GetNetworkMessage(), layout.GetNetworkMessage() })
            {
                manager.Append(msg);
            }
            // No action handles this address, yet the flush below still succeeds with it queued.
            manager.Append(new OSCMessage("/unknown", 1));
            // Append only queues the message; nothing is applied until Flush.
            Assert.Equal(0.0f, param.Value);
            manager.Flush();

            Assert.Equal(2.5f, param.Value);
            Assert.Equal("public class Remote { }", ((IScriptNodeInstance)script.NodeInstance).Code);
            Assert.Equal(7, app.Project.Context.ClientID);
            // Mode 1 makes the root patch read-only.
            Assert.True(app.RootPatch.IsReadOnly);

            // An action for a patch that is gone fails its own flush, not the next one.
            var gone = new OSCMessage("/patchmode", Guid.NewGuid().ToString());
            // This has the same address as a patch mode message, but names a newly generated patch
            // id.
            gone.Append(0);
            manager.Append(gone);
            // The failing flush throws; the Append and Flush that follow still apply mode 0.
            Assert.ThrowsAny<Exception>(() => manager.Flush());
            var writable = new PatchModeAction();
            writable.Initialize(app.RootPatch, 0);
            manager.Append(writable.GetNetworkMessage());
            manager.Flush();
            Assert.False(app.RootPatch.IsReadOnly);
            Assert.Equal(new Vector2(12, 7), Vector2.TransformCoordinate(new Vector2(1, 1), app.Project.Context.LayoutTransform));

            manager.Append(new DumpAction().GetNetworkMessage());
            manager.Flush();
            // The dump empties the root patch and the sub-patch list but leaves the automaton's
            // nodes.
            Assert.Empty(app.RootPatch.Nodes);
            Assert.Empty(app.Project.SubPatches);
            Assert.Contains(value, app.Automaton.Nodes);
        }

        [Fact]
        public void PatchEditsAndConvertersBuildTheirMessages()
        {
            var app = new AppSession();
            var patch = app.Automaton;
            // An editor's undo host runs each edit the patch hands it.
            patch.NewCommand += (s, c) => c.Item1();
            var id = Guid.NewGuid();
            var add = new AddNodeCommand(app.Project, patch, new AddNodeCommandArgs { uid = id, SystemName = "flt.automaton.value" });
            add.Execute();
            // Type tag ",sss" is three strings: the patch id, the new node id and the system name.
            AssertMessage(add.GetNetworkMessage(), "/addnode", ",sss", patch.Id.ToString(), id.ToString(), "flt.automaton.value");

            var vector = app.CreateNode(patch, "flt.automaton.vector3");
            var move = new MoveNodeCommand(app.Project, vector, new MoveNodeArgs { X = 10, Y = 20 });
            move.Execute();
            AssertMessage(move.GetNetworkMessage(), "/movenode", ",ssii", patch.Id.ToString(), vector.Id.ToString(), 10, 20);

            var link = new Link(add.Node.FindPin("Output"), vector.FindPin("X"));
            var connect = new ConnectCommand(app.Project, patch, link);
            connect.Execute();
            var linkArgs = new object[] { patch.Id.ToString(), id.ToString(), "Output", vector.Id.ToString(), "X" };
            // A link is named by patch id, source node id, source pin, sink node id and sink pin.
            AssertMessage(connect.GetNetworkMessage(), "/connect", ",sssss", linkArgs);
            var disconnect = new DisconnectCommand(app.Project, patch, link);
            disconnect.Execute();
            Assert.Empty(patch.Links);
            AssertMessage(disconnect.GetNetworkMessage(), "/disconnect", ",sssss", linkArgs);
            // Commands rebuilt from a message replay the edit: the connect relinks X, and the
            // disconnect removes the link again.
            new ConnectCommand(app.Project, connect.GetNetworkMessage()).Execute();
            Assert.True(vector.FindPin("X").IsConnected);
            new DisconnectCommand(app.Project, disconnect.GetNetworkMessage()).Execute();
            Assert.Empty(patch.Links);

            // Links to a message take the converters the container registers; each one's address is
            // its "Message" parameter.
            var registry = TypeConverterRegistry.Registry;
            var floats = (IConfigurableTypeConverter)registry.GetConverter(typeof(float), typeof(OSCMessage));
            ((INodeParameter<string>)floats.Parameters.Single()).Value = "/level";
            AssertMessage((OSCMessage)floats.Convert(0.5f), "/level", ",f", 0.5f);
            AssertMessage((OSCMessage)registry.GetConverter(typeof(string), typeof(OSCMessage)).Convert("go"), "/msg", ",s", "go");
            var fft = registry.GetConverter(typeof(FFTState), typeof(OSCMessage));
            // An FFTState becomes one float per Data entry; with no Data, the converter returns
            // null.
            AssertMessage((OSCMessage)fft.Convert(new FFTState { Data = new[] { 0.25f, 0.75f } }), "/msg", ",ff", 0.25f, 0.75f);
            Assert.Null(fft.Convert(new FFTState()));
        }

        /// <summary>
        /// Assert.Equal on object arrays compares the boxed values one by one, so ints must be
        /// expected as ints and floats as floats.
        /// </summary>
        private static void AssertMessage(OSCMessage msg, string address, string typetag, params object[] values)
        {
            Assert.Equal(address, msg.Address);
            Assert.Equal(typetag, msg.TypeTag);
            Assert.Equal(values, msg.Values.ToArray());
        }

        [Fact]
        public void DurationServerReadsBundlesPerTrack()
        {
            var root = new CompositionRoot();
            try
            {
                // The finally block disposes the container, which releases what it built,
                // including this server.
                var server = root.RootContainer.Resolve<DurationServer>();
                var bundle = Bundle(
                    Message("/duration/info", ",f", 9.0f),
                    Message("/curve/1", ",f", 0.75f),
                    Message("/bang", ","),
                    Message("/flag", ",s", "intro"),
                    Message("/switch/on", ",i", 3),
                    Message("/switch/off", ",i", 0),
                    Message("/color", ",iii", 255, 51, 0));
                using (var sender = new UdpClient())
                {
                    sender.Send(bundle, bundle.Length, "127.0.0.1", 12345);
                }

                var watch = Stopwatch.StartNew();
                // Reception is asynchronous, so the loop polls for up to five seconds until curve1
                // becomes nonzero.
                while (server.GetCurveData("curve1") == 0.0f && watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(20);
                }

                // Keys drop the slashes of the address: /curve/1 is read as curve1, and /switch/on
                // as switchon.
                Assert.Equal(0.75f, server.GetCurveData("curve1"));
                // The /duration/info element does not show up as curve data.
                Assert.Equal(0.0f, server.GetCurveData("durationinfo"));
                Assert.True(server.GetBangData("bang"));
                // A bang reads true once and then false, so reading it clears it.
                Assert.False(server.GetBangData("bang"));
                Assert.Equal("intro", server.GetFlagData("flag"));
                Assert.True(server.GetSwitchData("switchon"));
                Assert.False(server.GetSwitchData("switchoff"));
                var color = server.GetColorData("color");
                // The expected color is each integer channel divided by 255, with alpha 1: for
                // example, 51 / 255 is 0.2.
                Assert.Equal(new Vector4(1.0f, 0.2f, 0.0f, 1.0f), (Vector4)color);
            }
            finally
            {
                root.RootContainer.Dispose();
            }
        }

        // OSC 1.0 encoding for the test's sender: big-endian atoms, strings padded to 4 bytes.
        private static byte[] Bundle(params byte[][] elements)
        {
            // A bundle starts with the padded "#bundle" string and an eight-byte time tag, then
            // each element preceded by its length as a big-endian int.
            var data = new List<byte>(Text("#bundle"));
            data.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0, 1 });
            foreach (var element in elements)
            {
                data.AddRange(Int(element.Length));
                data.AddRange(element);
            }
            return data.ToArray();
        }

        /// <summary>
        /// Builds the padded address, then the padded type tag, then each value: ints and floats
        /// take four big-endian bytes, and strings are padded.
        /// </summary>
        private static byte[] Message(string address, string typetag, params object[] values)
        {
            var data = new List<byte>(Text(address));
            data.AddRange(Text(typetag));
            foreach (var value in values)
            {
                // A float is sent as its IEEE bits: GetBytes and ToInt32 reread those bits as an
                // int in machine order, and Int then writes them big-endian.
                if (value is int)
                    data.AddRange(Int((int)value));
                else if (value is float)
                    data.AddRange(Int(BitConverter.ToInt32(BitConverter.GetBytes((float)value), 0)));
                else
                    data.AddRange(Text((string)value));
            }
            return data.ToArray();
        }

        private static byte[] Text(string s)
        {
            var bytes = Encoding.ASCII.GetBytes(s);
            // Rounds up to a multiple of four while always leaving at least one zero byte:
            // "#bundle" (7 bytes) becomes 8, and "/msg" (4 bytes) becomes 8 with four zeros.
            Array.Resize(ref bytes, (bytes.Length + 4) & ~3);
            return bytes;
        }

        private static byte[] Int(int v)
        {
            // Writes the most significant byte first, so 300 gives 0, 0, 1, 44.
            return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        }
    }
}
