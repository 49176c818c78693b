using System;

namespace FlareTic.API
{
    public enum eAppMode { Normal, Viewer, Player, Embedded }

    public enum eNotificationSeverity { VERBOSE, Low, Warning, Error }

    public interface ILogConsole
    {
        void Log(eNotificationSeverity logtype, string message);
    }

    /// <summary>
    /// What a patch, a container or a node reads of the running program.
    /// </summary>
    public interface IFlareContext
    {
        eAppMode AppMode { get; }
        float CurrentTime { get; set; }
    }
}
