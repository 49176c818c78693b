/*
 * Internal context contract that sets the client ID and a layout translate and scale, exposes the
 * current project, and registers or unregisters log consoles.
 */
using FlareTic.Graph.Model;
using SharpDX;
using FlareTic.API;

namespace FlareTic.Graph.Interface
{
    public interface IInternalFlareTicContext
    {
        void SetClientID(int id);
        void SetLayout(Vector2 translate, Vector2 scale);

        Project CurrentProject { get; }

        void RegisterConsole(ILogConsole console);
        void UnRegisterConsole(ILogConsole console);
    }
}
