/*
 * Converts a Track<T> to a plain serialisable form and back. The constructor snapshots the track's
 * keyframes into a list and stores each key's parent and each range's members as indices into that
 * list. Fill rebuilds keyframes from those indices and hands them to the track. Both cast the
 * ITrack to Track<T>, so a track of another value type throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;
using FlareTic.Core.Model.Timeliner;

namespace FlareTic.Core.Engine.Persister
{
    /// <summary>
    /// A saved keyframe. Parent is the index of the key an alias adds its value to, or -1.
    /// </summary>
    public class JsonKeyframe<T>
    {
        public float Time { get; set; }

        public T Value { get; set; }

        public eKeyframeInterpolation Interpolation { get; set; }

        public eEaseMode EaseMode { get; set; }

        public int Parent { get; set; }
    }

    /// <summary>
    /// A saved track of values of type T: its keyframes in time order and its ranges.
    /// </summary>
    public class JsonTrack<T> : JsonTrackBase
    {
        public JsonKeyframe<T>[] Keys { get; set; }

        public JsonTrack()
        {
        }

        public JsonTrack(ITrack track)
        {
            var t = (Track<T>)track;
            this.PatchId = t.PatchId;
            this.NodeId = t.NodeId;
            this.ParameterName = t.ParameterName;

            var keys = t.KeyFrames.ToList();
            // A parent missing from the list also gives -1, since IndexOf returns -1; for example,
            // with keys A, B, C where C aliases A, C's Parent is saved as 0.
            this.Keys = keys.Select(k => new JsonKeyframe<T>()
            {
                Time = k.Time,
                Value = k.Value,
                Interpolation = k.Interpolation,
                EaseMode = k.EaseMode,
                Parent = k.Parent == null ? -1 : keys.IndexOf(k.Parent)
            }).ToArray();

            // Range members not found among the keys come out as -1 and are dropped.
            this.Ranges = t.Ranges.Select(r => new JsonTrackRange()
            {
                Keys = r.Keyframes.Select(k => keys.IndexOf((Keyframe<T>)k)).Where(i => i >= 0).ToArray()
            }).ToArray();
        }

        public override void Fill(ITrack track)
        {
            var t = (Track<T>)track;
            var jkeys = Keys ?? new JsonKeyframe<T>[0];

            var keys = new List<Keyframe<T>>();
            foreach (var jk in jkeys)
            {
                keys.Add(new Keyframe<T>(jk.Time, jk.Value) { Interpolation = jk.Interpolation, EaseMode = jk.EaseMode });
            }
            // Parents are linked in a second pass because a parent may come later in the array
            // than its alias; indices outside 0..Count-1 leave Parent unset.
            for (int i = 0; i < jkeys.Length; i++)
            {
                if (jkeys[i].Parent >= 0 && jkeys[i].Parent < keys.Count)
                {
                    keys[i].Parent = keys[jkeys[i].Parent];
                }
            }
            t.AddKeyFrames(keys);

            if (Ranges != null)
            {
                foreach (var r in Ranges)
                {
                    // Invalid indices are skipped, so a range can come back smaller.
                    t.AddRange(new TrackRange(r.Keys.Where(i => i >= 0 && i < keys.Count).Select(i => (Keyframe)keys[i])));
                }
            }
        }
    }
}
