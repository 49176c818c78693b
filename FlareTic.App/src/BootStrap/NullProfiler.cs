/*
 * Implements the UI profiler interface with empty methods, so profiling calls record nothing.
 */
using FlareTic.API;

namespace FlareTic.App.BootStrap
{
    public class NullProfiler : IUIProfiler
    {
        public void AddResult(string name, IProfilable profilable)
        {
        }

        public void Begin()
        {
        }

        public bool DoProfile { get; set; }

        public void End()
        {
        }
    }
}
