/*
 * Ties a script editor to compilation: saving in the editor, SetCode, SetTemplateCode and the Code
 * setter all end in CompileCode, which subclasses implement. In client mode the Code property
 * keeps the code in a private field instead of the editor, and template loading is ignored.
 */
using FlareTic.API;
using System;

namespace FlareTic.Graph.Model
{
    public abstract class AbstractScriptContainer
    {
        protected abstract void CompileCode();

        /// <summary>
        /// While set, Code reads and writes clientcode and leaves the editor untouched.
        /// </summary>
        bool client = false;
        string clientcode;

        public IScriptEditor Editor { get; private set; }

        public bool LastCompileResult { get; protected set; }

        public AbstractScriptContainer(IScriptEditor editor)
        {
            this.Editor = editor;
            this.Editor.OnSave += new EventHandler(Editor_OnSave);
        }

        void Editor_OnSave(object sender, EventArgs e)
        {
            CompileCode();
        }

        /// <summary>
        /// Writes to the editor even in client mode, then compiles.
        /// </summary>
        public void SetCode(string code) {
            this.Editor.SetCode(code);
            CompileCode();
        }

        public void ShowWindow()
        {
            this.Editor.ShowEditor();
        }

        public void SetAsClient(bool client) 
        {
            this.client = client;
        }

        public void SetTemplateCode(string filename)
        {
            if (!client)
            {
                this.Editor.SetTemplate(filename);
                CompileCode();
            }
        }

        public string Code
        {
            get
            {
                if (client)
                {
                    return clientcode;
                }
                else
                {
                    return Editor.Code;
                }
            }
            // Compiles after every assignment in either mode, even when the value is unchanged.
            set
            {
                if (client)
                {
                    clientcode = value;
                }
                else
                {
                    if (Editor != null)
                    {
                        Editor.SetCode(value);
                    }
                }
                CompileCode();
            }
        }
    }
}
