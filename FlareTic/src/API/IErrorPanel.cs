namespace FlareTic.API
{
    /// <summary>
    /// Shows the compile errors of the script nodes registered with it.
    /// </summary>
    public interface IErrorPanel
    {
        void RegisterScript(IScriptNodeInstance instance);
        void UnRegisterScript(IScriptNodeInstance instance);
    }
}
