/*
 * Runs the application end to end. One test loads the project embedded in the app assembly into an
 * AppSession and advances frames, checking the node layout, an automaton outlet's value and
 * particle emission. The other starts the built player as a separate mono process and sends it
 * clicks and Escape through xdotool until it exits.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using EvveTo.Particles;
using FlareTic.App.Bootstrapper;
using FlareTic.Core.IO;
using FlareTic.Core.Model.Graph;
using FlareTic.DX11.Nodes;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model.Automaton;
using FlareTic.Nodes.Automaton;
using FlareTic.Nodes.DX11;
using FlareTic.Nodes.RootPatch;
using Xunit;

namespace FlareTic.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void EmbeddedProjectLoadsAndPlays()
        {
            var app = new AppSession();
            // The resource prefix selects which embedded files form the project, and the values
            // expected below depend on that project's data.
            app.Load(new EmbeddedFileSystem(typeof(CompositionRoot).Assembly, "FlareTic.App.app"));

            Assert.Single(app.RootPatch.Nodes, n => n.NodeInstance is RenderWindowNode);
            var scene = app.RootPatch.Nodes.Single(n => n.NodeInstance is SceneGraphNodeInstance);
            Assert.Single(app.Automaton.Nodes, n => n.NodeInstance is ValueNode);
            var outlet = (AutomatonOutletNodeInstance)app.Automaton.Nodes.Single(n => n.NodeInstance is AutomatonOutletNodeInstance).NodeInstance;
            Assert.Equal("Distance", outlet.ep.RawParameter.Name);

            var system = (Node)scene.AsPatch.Patch.Nodes.Single(n => n.NodeInstance is ParticleSystemNode);
            // The particle system is taken from the node's Particles output pin so emission can be
            // checked after the frames run.
            var particles = ((GenericDataSourcePin<ParticleSystem>)system.FindPin("Particles").RawInstance).Value;

            app.Frame(2.0f);
            // The third argument compares to three decimal places, which absorbs float rounding in
            // the evaluated value.
            Assert.Equal(20.0f, (float)outlet.ep.RawParameter.RawValue, 3);
            app.Frame(8.0f);
            Assert.Equal(35.0f, (float)outlet.ep.RawParameter.RawValue, 3);
            Assert.True(particles.EmittedCount > 0);
        }
    
        [Fact]
        public void EscapeQuitsThePlayer()
        {
            // The executable path is quoted so that a base directory with spaces stays one
            // argument. Standard error is redirected so a failing exit can report it in the
            // assertion message.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "FlareTic.App.exe") + "\"") { UseShellExecute = false, RedirectStandardError = true };
            using (var player = Process.Start(start))
            {
                var watch = Stopwatch.StartNew();
                // Gives the player up to four seconds to open its window before the first
                // keystroke.
                player.WaitForExit(4000);
                // The window takes focus from a click (there may be no window manager), then gets Escape.
                while (!player.HasExited && watch.ElapsedMilliseconds < 30000)
                {
                    Process.Start("xdotool", "mousemove 100 100 click 1 key Escape").WaitForExit();
                    player.WaitForExit(1000);
                }
                Assert.True(player.HasExited);
                // Standard error is read only after exit, and it becomes the failure message when
                // the exit code is not zero.
                Assert.True(player.ExitCode == 0, player.StandardError.ReadToEnd());
            }
        }
    }
}
