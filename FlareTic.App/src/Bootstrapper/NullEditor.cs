/*
 * Implements IScriptEditor without behaviour. The Code getter returns a literal and writes to it
 * are ignored, the setter methods and ShowEditor do nothing, and this class never raises OnSave.
 * CompositionRoot binds it to IScriptEditor.
 */
using FlareTic.API;
using FlareTic.Graph.Interface.UI.ScriptEditing;
using System;
using System.CodeDom.Compiler;

namespace FlareTic.App.Bootstrapper
{
    public class NullEditor : IScriptEditor
    {
        public void ApplyCompileResults(CompilerResults results)
        {
          
        }

        public string Code
        {
            get
            {
                return "";
            }
            set
            {
               
            }
        }

        public event EventHandler OnSave;

        public void SetCode(string code)
        {
            
        }

        public void SetHighlighter(string highlight)
        {
           
        }

        public void SetTemplate(string path)
        {
            
        }

        public void ShowEditor()
        {
            
        }

        public void Dispose()
        {
        }
    }
}
