using System;

namespace FlareTic.Core.Engine.Persister
{
    /// <summary>
    /// Saved state of a track group, found again by the id of its patch.
    /// </summary>
    public class JsonGroup
    {
        public Guid Id { get; set; }

        public bool IsCollapsed { get; set; }
    }
}
