/*
 * Tests for the timeline: how keyframe tracks registered on node parameters write interpolated
 * values back while playing, how the player handles seeks, how undoable editing commands change
 * and restore key, range, track, group and ruler order, how JSON persistence round-trips, and how
 * tracks are sampled into textures and binary files. Each test builds its own AppSession, so no
 * state is shared between tests. Tracks come from RegisterTrack on a node's parameter. Values
 * reach the parameters only through Frame or Evaluate, so every assertion on a parameter follows
 * one of those calls.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using FeralTic.DX11.Resources;
using FlareTic.API;
using FlareTic.Core.DX11.Rendering;
using FlareTic.Core.Engine.Persister;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Core.Model.Timeliner.Commands;
using FlareTic.Core.Model.Timeliner.Evaluators;
using FlareTic.Graph.Actions;
using FlareTic.Graph.Interface;
using SharpDX;
using Xunit;

namespace FlareTic.Tests
{
    public class TimelineTests
    {
        /// <summary>
        /// Looks up a node parameter by name and casts it to the typed interface, so asking for the
        /// wrong T throws an InvalidCastException instead of returning null.
        /// </summary>
        private static INodeParameter<T> Param<T>(Node node, string name)
        {
            return (INodeParameter<T>)node.NodeContainer.GetParameter(name);
        }

        /// <summary>
        /// Returns the parameter it was given, so a value can be set inside the array initializer
        /// of the round-trip test.
        /// </summary>
        private static INodeParameter<T> Set<T>(INodeParameter<T> parameter, T value)
        {
            parameter.Value = value;
            return parameter;
        }

        /// <summary>
        /// Adds a key at the given time, then sets its curve and ease, which apply to the span from
        /// this key to the next. Defaults are linear with ease In.
        /// </summary>
        private static Keyframe<T> Key<T>(Track<T> track, float time, T value, eKeyframeInterpolation curve = eKeyframeInterpolation.Linear, eEaseMode ease = eEaseMode.In)
        {
            var key = track.AddKeyFrame(time, value);
            key.Interpolation = curve;
            key.EaseMode = ease;
            return key;
        }

        [Fact]
        public void PlayingWritesInterpolatedKeysIntoParametersAlsoAfterOptimize()
        {
            var app = new AppSession();
            var valueNode = app.CreateNode(app.Automaton, "flt.automaton.value");
            var camera = app.CreateNode(app.CreateSceneGraph(), "flt.dx11.sg.polarcamera");
            var value = Param<float>(valueNode, "Value");
            var target = Param<Vector3>(camera, "Target");
            // The distance track has one key at 2. It is checked only at that time, in the frame
            // at 2.
            var ft = (Track<float>)app.Timeline.RegisterTrack(app.Project, valueNode, value);
            var vt = (Track<Vector3>)app.Timeline.RegisterTrack(app.Project, camera, target);
            var distance = Param<float>(camera, "Distance");
            Key((Track<float>)app.Timeline.RegisterTrack(app.Project, camera, distance), 2, 77f);

            Key(ft, 0, 0f, eKeyframeInterpolation.Quadratic, eEaseMode.In);
            var parent = Key(ft, 1, 10f, eKeyframeInterpolation.Point);
            Key(ft, 2, 20f, eKeyframeInterpolation.Cubic, eEaseMode.Out);
            // The alias key sits at 3 and takes the point key at 1 as its parent. Its Value of 5
            // acts as an offset: the later asserts expect 15, which is 10 + 5.
            var alias = (Keyframe<float>)parent.CloneAlias();
            alias.Time = 3;
            alias.Value = 5;
            alias.Interpolation = eKeyframeInterpolation.Quintic;
            ft.AddKeyFrame(alias);
            var back = Key(ft, 4, 40f, eKeyframeInterpolation.Back, eEaseMode.OutIn);
            Key(ft, 5, 0f);
            var last = (Keyframe<float>)back.CloneAlias();
            last.Time = 6;
            last.Value = 2;
            ft.AddKeyFrame(last);

            Key(vt, 0, Vector3.Zero, eKeyframeInterpolation.Quadratic, eEaseMode.InOut);
            Key(vt, 1, new Vector3(2, 4, 8), eKeyframeInterpolation.Exponential, eEaseMode.In);
            Key(vt, 2, new Vector3(4, 0, 4), eKeyframeInterpolation.Bounce, eEaseMode.Out);
            Key(vt, 3, Vector3.Zero);

            app.Timeline.Player.TogglePlay();
            // The second pass repeats every assertion after Optimize(3), so the optimized
            // evaluators must give the same values as the ones used in the first pass.
            for (int pass = 0; pass < 2; pass++)
            {
                app.Frame(0.25f);
                // Quadratic in from 0 to 10 at a quarter of the span: 10 * 0.0625 = 0.625.
                Assert.Equal(0.625f, value.Value, 4); // quad in at 1/4: 0.25^2
                // The in-out factor is 0.125, and (2, 4, 8) * 0.125 = (0.25, 0.5, 1).
                Assert.Equal(new Vector3(0.25f, 0.5f, 1), target.Value); // quad in-out at 1/4: (2 * 0.25)^2 / 2
                app.Frame(1.5f);
                Assert.Equal(10f, value.Value, 4); // point holds the left key
                // At 1.5 the X component runs from 2 towards 4, so it is 2 plus the span of 2
                // times the ease factor.
                Assert.Equal(2f + 2f * 0.03125f, target.Value.X, 4); // exponential in at 1/2: 2^-5
                app.Frame(2f);
                Assert.Equal(77f, distance.Value); // a one-key track at its key's time
                app.Frame(2.5f);
                Assert.Equal(20f - 5f * 0.875f, value.Value, 4); // cubic out at 1/2 towards the alias, 10 + 5
                Assert.Equal(4f - 4f * 0.765625f, target.Value.X, 4); // bounce out at 1/2
                app.Frame(3.5f);
                Assert.Equal(15f + 25f * 0.03125f, value.Value, 4); // quintic in at 1/2 from the alias
                app.Frame(4.25f);
                Assert.Equal(40f - 40f * 0.54384875f, value.Value, 4); // back out-in at 1/4: (1 - backIn(1/2)) / 2
                app.Frame(6f);
                Assert.Equal(42f, value.Value); // the last key is an alias: 40 + 2, at its time and after
                app.Frame(6.5f);
                Assert.Equal(42f, value.Value);

                app.Timeline.Optimize(3);
            }
            // After Optimize both tracks report a BinaryValueTrackEvaluator, whatever curve types
            // their keys use.
            Assert.IsType<BinaryValueTrackEvaluator<float>>(app.Timeline.GetEvaluator<float>(ft));
            Assert.IsType<BinaryValueTrackEvaluator<Vector3>>(app.Timeline.GetEvaluator<Vector3>(vt));
        }

        [Fact]
        public void PausedPlayerEvaluatesOnceAfterASeek()
        {
            var app = new AppSession();
            var valueNode = app.CreateNode(app.Automaton, "flt.automaton.value");
            var value = Param<float>(valueNode, "Value");
            var track = (Track<float>)app.Timeline.RegisterTrack(app.Project, valueNode, value);
            Key(track, 0, 0f);
            Key(track, 10, 100f);
            var player = app.Timeline.Player;

            // A seek on a paused player yields one evaluation: 50 is halfway along the linear span
            // from 0 to 100 over 10 seconds.
            player.Seek(5);
            app.Timeline.Evaluate();
            Assert.Equal(50f, value.Value, 3);
            // Once the value is overwritten, a second Evaluate with no new seek leaves it alone.
            value.Value = -1;
            app.Timeline.Evaluate();
            Assert.Equal(-1f, value.Value);

            player.TogglePlay();
            app.Timeline.Evaluate();
            // While playing, time moves on in real time from 5, so the value lands a little above
            // 50.
            Assert.InRange(value.Value, 50f, 55f);
            player.Seek(2);
            System.Threading.Thread.Sleep(20);
            // The player keeps running after the seek, so 20 ms later its time is past 2 seconds.
            Assert.True(player.CurrentTime > TimeSpan.FromSeconds(2)); // a seek while playing plays on
            player.TogglePlay();
            Assert.False(player.IsPlaying);
            // Stop resets the time to zero as well as halting playback.
            player.Stop();
            Assert.False(player.IsPlaying);
            Assert.Equal(TimeSpan.Zero, player.CurrentTime);
        }

        [Fact]
        public void EditingCommandsUndoAndRedo()
        {
            var app = new AppSession();
            var tl = app.Timeline;
            var a = app.CreateNode(app.Automaton, "flt.automaton.value");
            var b = app.CreateNode(app.Automaton, "flt.automaton.value");
            var camera = app.CreateNode(app.CreateSceneGraph(), "flt.dx11.sg.polarcamera");
            var ft = (Track<float>)tl.RegisterTrack(app.Project, a, Param<float>(a, "Value"));
            var other = tl.RegisterTrack(app.Project, b, Param<float>(b, "Value"));
            var vt = (Track<Vector3>)tl.RegisterTrack(app.Project, camera, Param<Vector3>(camera, "Target"));
            Key(ft, 0, 0f);
            Key(ft, 1, 10f);
            Key(ft, 2, 20f);
            Key(vt, 4, new Vector3(1, 2, 3));
            var automaton = tl.Timeline.Groups[0];

            // Renders each key as time=value, with ^ before the value for keys that have a Parent
            // (aliases), followed by each range as [from-to].
            Func<string> keys = () => string.Join(" ", ft.KeyFrames.Select(k => k.Time + "=" + (k.Parent != null ? "^" : "") + k.Value))
                + string.Concat(ft.Ranges.Select(r => " [" + r.From + "-" + r.To + "]"));
            // Executes the command and checks the expected state, then checks that Undo gives back
            // the exact prior state and that Redo gives the expected state again.
            Action<IUndoCommand, Func<string>, string> check = (command, state, expected) =>
            {
                var before = state();
                tl.UndoRedoStack.ExecuteCommand(command);
                Assert.Equal(expected, state());
                tl.UndoRedoStack.Undo();
                Assert.Equal(before, state());
                tl.UndoRedoStack.Redo();
                Assert.Equal(expected, state());
            };
            Func<float, Keyframe> at = t => ft.KeyFrames.Single(k => k.Time == t);

            // A key added by time alone takes the track's value there: past the last key at 2,
            // that value is 20.
            check(tl.KeyframeFactory.AddKeyFrame(ft, 3f), keys, "0=0 1=10 2=20 3=20");
            // With external control the player's time comes from ManualTime, so the key added from
            // the parameter lands at 1.5 with its current value of 12.
            tl.Player.externalControl = true;
            tl.Player.ManualTime = 1.5f;
            Param<float>(a, "Value").Value = 12;
            check(tl.KeyframeFactory.AddKeyFrame(ft, Param<float>(a, "Value")), keys, "0=0 1=10 1.5=12 2=20 3=20");
            int flushed = 0;
            check(new RemoveKeyFrameCommand(ft, at(3), () => flushed++), keys, "0=0 1=10 1.5=12 2=20");
            // Over execute, undo and redo the flush callback ran twice.
            Assert.Equal(2, flushed);
            check(new MoveKeyFrameCommand(ft, at(1.5f)) { NewTime = 2.5f }, keys, "0=0 1=10 2=20 2.5=12");
            check(new MoveSelectionCommand(KeyFrameSelection.Single(ft, at(0)), 0) { NewTime = 0.5f }, keys, "0.5=0 1=10 2=20 2.5=12");
            var pair = new KeyFrameSelection(new KeyframeTrackSelection(ft, new[] { at(1), at(2) }));
            // Pasted copies keep their spacing: keys at 1 and 2 pasted at 5 become 5 and 6, with
            // their values.
            check(new PasteSelectionCommand(pair, 5, false), keys, "0.5=0 1=10 2=20 2.5=12 5=10 6=20");
            // Pasted as aliases, the keys show ^0, meaning an offset of zero from their parents.
            check(new PasteSelectionCommand(pair, 8, true), keys, "0.5=0 1=10 2=20 2.5=12 5=10 6=20 8=^0 9=^0");
            check(new RemoveSelectionCommand(new KeyFrameSelection(new KeyframeTrackSelection(ft, new[] { at(8), at(9) })), () => { }), keys, "0.5=0 1=10 2=20 2.5=12 5=10 6=20");
            var both = new KeyFrameSelection(new[] { new KeyframeTrackSelection(ft, new[] { at(5), at(6) }), new KeyframeTrackSelection(vt, vt.KeyFrames) });
            var align = new AlignPertrackCommand(both) { NewTime = 7 };
            // Each track's selected keys are aligned on their own: keys at 5 and 6 move to 7 and
            // 8, and the Vector3 key moves from 4 to 7.
            check(align, () => keys() + " / " + vt.KeyFrames[0].Time, "0.5=0 1=10 2=20 2.5=12 7=10 8=20 / 7");
            // Running the same align again gives the same layout, so repeating the command makes
            // no further change.
            align.Execute();
            Assert.Equal("0.5=0 1=10 2=20 2.5=12 7=10 8=20 / 7", keys() + " / " + vt.KeyFrames[0].Time);
            // A range can start from an empty key list and take keys one by one.
            var range = new TrackRange(new Keyframe[0]);
            range.Add(at(7));
            Assert.Equal(new[] { 7f }, range.Keyframes.Select(k => k.Time));
            check(new CreateTrackGroupCommand(new KeyframeTrackSelection(ft, new[] { at(1), at(2) })), keys, "0.5=0 1=10 2=20 2.5=12 7=10 8=20 [1-2]");
            // Moving the range to 3 shifts both of its keys and the range bounds by the same
            // amount. The listing stays sorted by time, so 2.5 now comes before 3.
            check(new MoveGroupCommand(ft, ft.Ranges[0], 1) { NewTime = 3 }, keys, "0.5=0 2.5=12 3=10 4=20 7=10 8=20 [3-4]");

            // Lists the automaton group's tracks as a (the first value track) and b, and every
            // other group as scene. The start order is "a,b scene".
            Func<string> order = () => string.Join(" ", tl.Timeline.Groups.Select(g => g == automaton ? string.Join(",", g.Tracks.Select(t => t == ft ? "a" : "b")) : "scene"));
            // With true, the track and then the group each move one place later.
            check(new MoveTrackCommand(automaton, ft, true), order, "b,a scene");
            check(new MoveTrackGroupCommand(tl.Timeline, automaton, true), order, "scene b,a");

            Func<string> rulers = () => string.Join(" ", tl.Timeline.Rulers.Select(r => r.Time));
            check(new AddRulerCommand(tl.Timeline, 3), rulers, "3");
            // Rulers are listed in time order whatever order they were added in.
            check(new AddRulerCommand(tl.Timeline, 2), rulers, "2 3");
            // Rulers[1] is the ruler at 3. Moved to 1, it comes first.
            check(new MoveRulerCommand(tl.Timeline, tl.Timeline.Rulers[1]) { NewTime = 1 }, rulers, "1 2");
        }

        /// <summary>
        /// No node has a Vector2, Quaternion or OrbitCamera parameter, so the camera node's container
        /// creates one of each.
        /// </summary>
        [Fact]
        public void TimelineOfEveryTrackTypeSavesAndLoadsBackEqual()
        {
            var app = new AppSession();
            var tl = app.Timeline;
            var scene = app.CreateSceneGraph();
            var valueNode = app.CreateNode(app.Automaton, "flt.automaton.value");
            var emitter = app.CreateNode(scene, "flt.dx11.sg.particles.emit.random");
            var texture = app.CreateNode(scene, "flt.dx11.sg.res.tracktexture");
            var camera = app.CreateNode(scene, "flt.dx11.sg.polarcamera");
            var container = camera.NodeContainer;
            var parameters = new INodeParameter[]
            {
                Set(Param<float>(valueNode, "Value"), 3f), Set(Param<bool>(emitter, "Enabled"), true),
                Set(Param<int>(emitter, "Count"), 7), Set(Param<string>(texture, "Group"), "x"),
                container.CreateParameter("Offset", new Vector2(1, 2)), Set(Param<Vector3>(camera, "Target"), new Vector3(1, 2, 3)),
                container.CreateParameter("Rotation", new Quaternion(0, 0.6f, 0, 0.8f)),
                Set(Param<Color4>(emitter, "Color"), new Color4(0.1f, 0.2f, 0.3f, 1)),
                container.CreateParameter("Orbit", new OrbitCamera() { Yaw = 1, Target = new Vector3(1, 2, 3) }),
            };
            // Owners match the parameters by index.
            var owners = new[] { valueNode, emitter, emitter, texture, camera, camera, camera, emitter, camera };
            for (int i = 0; i < parameters.Length; i++)
            {
                var track = tl.RegisterTrack(app.Project, owners[i], parameters[i]);
                tl.UndoRedoStack.ExecuteCommand(tl.KeyframeFactory.AddKeyFrame(track, parameters[i]));
                var key = track.RawKeyFrames[0];
                // Casting the loop index gives each track a different curve, and i % 4 cycles
                // through four ease modes.
                key.Interpolation = (eKeyframeInterpolation)i;
                key.EaseMode = (eEaseMode)(i % 4);
                // Every first key is pasted at 2 + i. Only the float track (i == 0) gets its copy
                // as an alias, which the parent check after loading relies on.
                tl.UndoRedoStack.ExecuteCommand(new PasteSelectionCommand(KeyFrameSelection.Single(track, key), 2 + i, i == 0));
            }
            var ft = (Track<float>)tl.Timeline.Groups[0].Tracks[0];
            Key(ft, 0.5f, 7f);
            // The range spans the first two keys in time order, the original key and the one at
            // 0.5.
            ft.AddRange(new TrackRange(ft.KeyFrames.Take(2)));
            tl.Timeline.Groups[1].ToggleCollapse();
            tl.Timeline.AddRuler(4);
            tl.Timeline.MaxTime = 60;

            var saved = JsonTimeline.Persist(tl.Timeline);
            // MaxTime is changed before loading, so the equal second Persist shows that Load
            // restored 60.
            tl.Timeline.MaxTime = 480;
            JsonTimeline.Load(saved, tl, app.Project);

            Assert.Equal(9, tl.Timeline.Groups.Sum(g => g.Tracks.Count));
            Assert.Equal(saved, JsonTimeline.Persist(tl.Timeline));
            var loaded = (Track<float>)tl.GetTrack(parameters[0]);
            // Loading rebuilds alias links as object references: the third key's parent is the
            // same instance as the first key.
            Assert.Same(loaded.KeyFrames[0], loaded.KeyFrames[2].Parent);
            app.Frame(0.25f);
            // 5 lies midway between the first key's 3 and the 0.5 key's 7.
            Assert.Equal(5f, ((INodeParameter<float>)parameters[0]).Value);
            // Half of the saved JSON must fail to load with an exception.
            Assert.ThrowsAny<Exception>(() => JsonTimeline.Load(saved.Substring(0, saved.Length / 2), tl, app.Project));
        }

        [Fact]
        public void ExportedTrackTextureHoldsTheTrackSampledAtTheStep()
        {
            var app = new AppSession();
            var scene = app.CreateSceneGraph();
            var camera = app.CreateNode(scene, "flt.dx11.sg.polarcamera");
            var track = (Track<Vector3>)app.Timeline.RegisterTrack(app.Project, camera, Param<Vector3>(camera, "Target"));
            Key(track, 0, Vector3.Zero);
            Key(track, 1, new Vector3(4, 8, 12));

            var node = app.CreateNode(scene, "flt.dx11.sg.res.tracktexture");
            Param<string>(node, "Group").Value = app.Timeline.Timeline.Groups[0].Name;
            Param<string>(node, "Track").Value = track.Name;
            Param<float>(node, "Time Step").Value = 0.25f;
            app.Frame(0);

            var texture = ((GenericDataSourcePin<DX11Texture1D>)node.FindPin("Texture").RawInstance).Value;
            // The track runs from 0 to (4, 8, 12) over one second. Steps of 0.25 give four
            // samples, at 0, 0.25, 0.5 and 0.75, with W set to 1. The sample at the end time 1 is
            // not included.
            Assert.Equal(new[] { new Vector4(0, 0, 0, 1), new Vector4(1, 2, 3, 1), new Vector4(2, 4, 6, 1), new Vector4(3, 6, 9, 1) }, (Vector4[])texture.Data);

            var valueNode = app.CreateNode(app.Automaton, "flt.automaton.value");
            var ft = (Track<float>)app.Timeline.RegisterTrack(app.Project, valueNode, Param<float>(valueNode, "Value"));
            Key(ft, 0, 0f);
            Key(ft, 2, 8f);
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            app.Root.RootContainer.Resolve<TrackToTextureExporter>().ExportTrackToFile(path, ft, 0.5f);
            var bytes = File.ReadAllBytes(path);
            // The file is deleted before asserting, so a failed assertion leaves no temp file
            // behind.
            File.Delete(path);
            // The file holds raw 4-byte floats: the 0 to 8 ramp over 2 seconds, sampled every 0.5,
            // gives 0, 2, 4, 6, again without the end sample.
            Assert.Equal(new[] { 0f, 2f, 4f, 6f }, Enumerable.Range(0, bytes.Length / 4).Select(i => BitConverter.ToSingle(bytes, i * 4)));
        }
    }
}
