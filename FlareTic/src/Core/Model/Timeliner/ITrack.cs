/*
 * A timeline track bound to a named parameter of a node in a patch, holding keyframes and ranges
 * of a given data type. Keyframes and ranges are added and removed through methods, neighbours are
 * reached with Next and Previous, and listeners hear of changes through KeyFramesChanged.
 */
using System;
using System.Collections.Generic;
using FlareTic.Core.Model.Graph;
using FlareTic.Core.Model.Timeliner.Interpolation;

namespace FlareTic.Core.Model.Timeliner
{
    public interface ITrack
    {
        string Name { get; }

        IReadOnlyList<Keyframe> RawKeyFrames { get; }

        IReadOnlyList<TrackRange> Ranges { get; }


        void Invalidate();

        Type DataType { get; }
        Guid NodeId { get; }
        Guid PatchId { get; }
        string ParameterName { get;}

        void RemoveKeyFrame(Keyframe kf);
        void AddKeyFrame(Keyframe kf);
        Keyframe Next(Keyframe current);
        Keyframe Previous(Keyframe current);

        void AddRange(TrackRange range);
        void RemoveRange(TrackRange range);

        event EventHandler KeyFramesChanged;
    }
}
