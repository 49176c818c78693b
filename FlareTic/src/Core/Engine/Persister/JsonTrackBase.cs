/*
 * Base for one serialized track, naming its patch, node and parameter; subclasses implement Fill
 * to apply the stored data to a live track.
 */
using System;
using FlareTic.Core.Model.Timeliner;

namespace FlareTic.Core.Engine.Persister
{
    public abstract class JsonTrackBase
    {
        public Guid PatchId { get; set; }

        public Guid NodeId { get; set; }

        public string ParameterName { get; set; }

        public JsonTrackRange[] Ranges { get; set; }

        public abstract void Fill(ITrack track);
    }
}
