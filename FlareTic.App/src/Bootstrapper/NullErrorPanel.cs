/*
 * Implements IErrorPanel with empty methods, so script registrations are accepted and ignored.
 */
using FlareTic.API;
using FlareTic.Graph.Interface.UI.ScriptEditing;

namespace FlareTic.App.Bootstrapper
{
    public class NullErrorPanel : IErrorPanel
    {
        public void RegisterScript(IScriptNodeInstance instance)
        {
        }

        public void UnRegisterScript(IScriptNodeInstance instance)
        {
        }
    }
}
