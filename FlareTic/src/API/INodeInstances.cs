/*
 * Optional interfaces a node instance can add to the base contract: script code and its editor,
 * persistence, parameters set with an exposed flag, lazy per-pin evaluation, and a proxy that is
 * handed its target instance. Compile results travel as CodeDom CompilerResults, both to the
 * editor and through ScriptCompiledDelegate. INotification, IUIProfiler and IProfilable declare no
 * members and only tag a type.
 */
using System;
using System.CodeDom.Compiler;

namespace FlareTic.API
{
    public interface IScriptNodeInstance
    {
        string Code { get; set; }
        string Extension { get; }
        void SetTemplateCode();
    }

    public interface IScriptEditor : IDisposable
    {
        event EventHandler OnSave;
        string Code { get; set; }
        void SetCode(string code);
        void ShowEditor();
        void SetTemplate(string filename);
        void SetHighlighter(string name);
        void ApplyCompileResults(CompilerResults results);
    }

    public delegate void ScriptCompiledDelegate(object sender, CompilerResults results);

    public interface IPersistableNodeInstance
    {
        bool PostAssign { get; }
        object PersistObject { get; }
        void LoadObject(string data);
    }

    /// <summary>
    /// Same save-and-load pair as IPersistableNodeInstance, but bytes both ways, where that one
    /// saves an object and loads a string.
    /// </summary>
    public interface IBinaryPersistableNodeInstance
    {
        byte[] PersistObject { get; }
        void LoadObject(byte[] data);
    }

    public interface IDelayedParamNodeInstance
    {
        void SetParameter(string name, string value, bool exposed);
    }

    /// <summary>
    /// A node that decides per input pin whether its upstream has to be evaluated first.
    /// </summary>
    public interface ILazyNodeInstance
    {
        bool IsLazy(IPinInstance pin);
        bool NeedSync(IPinInstance pin);
        void PreEvaluate();
    }

    public interface IProxyNodeInstance<T>
    {
        void AssignInstance(T instance);
    }

    public interface INotification
    {
    }

    public interface ISaveLabel
    {
        DateTime LastSaveTime { get; set; }
    }

    public interface IUIProfiler
    {
    }

    public interface IProfilable
    {
    }
}
