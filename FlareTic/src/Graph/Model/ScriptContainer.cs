/*
 * Compiles C# source held in a script editor into an in-memory assembly and keeps one live
 * instance of a type from it that implements T. CompileCode references the loaded assemblies and
 * reports the results to the editor. On success it disposes the previous instance, replaces it
 * with the new one and runs InitializeScript on it. ScriptCompiled is raised after every compile
 * attempt, whether it succeeded or not.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Reflection;
using System.IO;

using FlareTic.API.Rendering;
using FlareTic.Common;
using FlareTic.API.Graph;

namespace FlareTic.Graph.Model
{
    public class ScriptContainer<T> : AbstractScriptContainer
    {
        /// <summary>
        /// Called on each new compiled instance, so it must be assigned before the first successful
        /// compile, because CompileCode calls it directly.
        /// </summary>
        public ScriptEventDelegate<T> InitializeScript;

        public event EventHandler OnCodeChanged;

        public event ScriptCompiledDelegate ScriptCompiled;

        public T CompiledInstance { get; private set; }

        public ScriptContainer(IScriptEditor editor) : base(editor)
        {
            this.Editor.SetHighlighter("CSharpDark");
        }

        protected override void CompileCode()
        {
            //compilation options
            Dictionary<string, string> providerOptions = new Dictionary<string,string>();
            providerOptions.Add("CompilerVersion", "v4.0");

            //create provider with options
            CSharpCodeProvider p = new CSharpCodeProvider(providerOptions);

            //setup parameters
            CompilerParameters comparameters = new CompilerParameters();
            comparameters.GenerateExecutable = false;
            comparameters.GenerateInMemory = true;

            //assemblies
            var assemblies = new List<string>();

            //add needed dlls
            foreach (var v in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    // Reading Location can throw, for example for dynamically generated
                    // assemblies; the empty catch skips such an assembly so that it does not stop
                    // the collection of references.
                    var file = System.IO.Path.GetFileName(v.Location);

                    if (file.Contains("Microsoft.VisualStudio")) { continue; }

                    if (!assemblies.Contains(v.Location))
                        assemblies.Add(v.Location);
                }
                catch
                {

                }
            }

            comparameters.ReferencedAssemblies.AddRange(assemblies.ToArray());

            //actually compile the code
            CompilerResults cr = p.CompileAssemblyFromSource(comparameters, Code);

            // True only when the compiler reported no errors; warnings alone still count as
            // success.
            LastCompileResult = !cr.Errors.HasErrors;

            if (this.Editor != null)
            {
                this.Editor.ApplyCompileResults(cr);
            }
            
            if (!cr.Errors.HasErrors)
            {
                if (OnCodeChanged != null)
                {
                    OnCodeChanged(this, new EventArgs());
                }

                Assembly compiledassembly = cr.CompiledAssembly;

                // Each exported type assignable to T is created through its parameterless
                // constructor; if several match, each disposes the one before it, so the last one
                // enumerated remains.
                foreach (Type type in compiledassembly.GetExportedTypes())
                {
                    if (typeof(T).IsAssignableFrom(type))
                    {
                        DisposeController();

                        this.CompiledInstance = (T)Activator.CreateInstance(type);
                        InitializeScript(this.CompiledInstance);
                    }
                }
            }

            if (ScriptCompiled != null)
            {
                // Raised with a null sender and the full compiler results, including those of
                // failed compiles.
                ScriptCompiled(null, cr);
            }
        }

        void editor_OnSave(object sender, EventArgs e)
        {
            CompileCode();
        }

        public string Extension
        {
            get
            {
                return ".cs";
            }
        }

        public void Dispose()
        {
            // Detaches the save handler before disposing the editor, so a save can no longer
            // trigger a compile.
            if (Editor != null)
            {
                Editor.OnSave -= editor_OnSave;
                Editor.Dispose();
            }

            DisposeController();
        }

        private void DisposeController()
        {
            if (this.CompiledInstance != null)
            {
                if (this.CompiledInstance is IDisposable)
                {
                    ((IDisposable)this.CompiledInstance).Dispose();
                }
            }
        }
    }
}
