/*
 * Converts a timeline to and from JSON text. Persist flattens the tracks of every group into one
 * array, wraps each in a JsonTrack of that track's data type, and also stores each group's
 * collapse flag by patch id, the ruler times and the maximum time. Load reads these fields back
 * token by token. It re-registers each track with the TimelineManager against the project's
 * patches, nodes and parameters, then fills it from its JSON entry. Group collapse states and
 * rulers are applied only after all tracks are registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner;
using FlareTic.Graph.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FlareTic.Core.Engine.Persister
{
    public class JsonTimeline
    {
        public JsonTrackBase[] Tracks { get; set; }

        public JsonGroup[] Groups { get; set; }

        public float[] Rulers { get; set; }

        public float MaxTime { get; set; }

        public static string Persist(Timeline t)
        {
            var jsonTimeline = new JsonTimeline();
            jsonTimeline.MaxTime = t.MaxTime;

            var tracks = new List<ITrack>();
            jsonTimeline.Groups = t.Groups.Select(tg =>
                new JsonGroup() {Id = tg.Patch.Id, IsCollapsed = tg.IsCollapsed}).ToArray();
            jsonTimeline.Rulers = t.Rulers.Select(r => r.Time).ToArray();

            // Tracks go into one flat array in group order; Load finds each one again through its
            // PatchId and NodeId.
            foreach (var group in t.Groups)
                foreach (var track in group.Tracks)
                    tracks.Add(track);

            jsonTimeline.Tracks = new JsonTrackBase[tracks.Count];
            var i = 0;
            foreach (var track in tracks)
            {
                // The generic argument comes from the track's runtime DataType, so a track whose
                // DataType is float becomes JsonTrack<float>, built through a constructor that
                // takes the track.
                var trackType = typeof (JsonTrack<>).MakeGenericType(track.DataType);
                jsonTimeline.Tracks[i] = (JsonTrackBase) Activator.CreateInstance(trackType, track);
                i++;
            }

            // TypeNameHandling.All writes a $type entry for objects and wraps arrays as an object
            // holding $type and $values, which is why Load unwraps Tracks.
            return JsonConvert.SerializeObject(jsonTimeline, Formatting.Indented, new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.All
            });
        }

        public static void Load(string data, TimelineManager tm, Project project)
        {
            // The timeline and its registered tracks are cleared before parsing, so data that
            // fails to parse leaves an empty timeline rather than the previous one, and the error
            // goes to the caller.
            tm.Clear();
            try
            {
                // Type names in the data are ignored on reading; the concrete track type is chosen
                // below from the registered track instead.
                var serializer = JsonSerializer.Create(new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.None
                });
                var root = JObject.Parse(data);

                var jsonTimeline = new JsonTimeline();
                var groupsToken = root["Groups"];
                jsonTimeline.Groups = groupsToken != null ? groupsToken.ToObject<JsonGroup[]>(serializer) : null;
                var rulersToken = root["Rulers"];
                jsonTimeline.Rulers = rulersToken != null ? rulersToken.ToObject<float[]>(serializer) : null;
                var maxTimeToken = root["MaxTime"];
                if (maxTimeToken != null) tm.Timeline.MaxTime = maxTimeToken.ToObject<float>(serializer);

                var tracksToken = root["Tracks"];
                // Text written by Persist holds Tracks inside a $values wrapper object; a plain
                // array is used as it stands.
                if (tracksToken is JObject) tracksToken = tracksToken["$values"];

                foreach (var trackToken in tracksToken.Children<JObject>())
                {
                    var patchId = trackToken["PatchId"].ToObject<Guid>(serializer);
                    var nodeId = trackToken["NodeId"].ToObject<Guid>(serializer);
                    var parameterToken = trackToken["ParameterName"];
                    var parameterName = parameterToken != null ? parameterToken.ToObject<string>(serializer) : null;

                    // An entry whose patch, node or parameter is no longer in the project is
                    // skipped, and loading goes on with the next entry.
                    var patch = (AbstractPatch) project.FindPatch(patchId);
                    if (patch == null) continue;
                    var node = patch.FindNode(nodeId);
                    if (node == null) continue;
                    var nparam = node.NodeContainer.GetParameter(parameterName);
                    if (nparam != null)
                    {
                        var rtrack = tm.RegisterTrack(project, node, nparam);
                        // The registered track's DataType, not any stored type name, picks the
                        // JsonTrack type, so the entry is read as the type the live parameter
                        // uses.
                        var trackType = typeof (JsonTrack<>).MakeGenericType(rtrack.DataType);
                        var track = (JsonTrackBase) trackToken.ToObject(trackType, serializer);
                        track.Fill(rtrack);
                    }
                }

                if (jsonTimeline.Groups != null)
                {
                    // Only groups present in the loaded timeline are visited. Each is matched to a
                    // saved group by patch id and toggled only when the saved flag differs,
                    // because ToggleCollapse flips the state rather than setting it.
                    foreach (var tg in tm.Timeline.Groups)
                    {
                        var gr = jsonTimeline.Groups.Where(g => tg.Patch.Id == g.Id).FirstOrDefault();
                        if (gr != null && gr.IsCollapsed != tg.IsCollapsed) tg.ToggleCollapse();
                    }
                }

                if (jsonTimeline.Rulers != null)
                {
                    // Each saved time is added as a new ruler, in stored order.
                    foreach (var r in jsonTimeline.Rulers)
                    {
                        tm.Timeline.AddRuler(r);
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
