using EvveTo.Modules.SubShaders;
using FeralTic.DX11;
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.Core.DX11.Utils;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;

namespace FlareTic.Nodes.SceneGraph
{
    /// <summary>
    /// A sub-shader written as a run-time C# script: the script container compiles the code and
    /// makes an instance of the exported ISubShader type, which is initialized and handed on on
    /// pin "Function" (the last good compile stays).
    /// </summary>
    [SceneGraphNode(Name = "SubShader", Category = "Scripts", SystemName = "flt.dx11.sg.scripts.subshader")]
    public class SubShaderScriptNode : ISceneGraphNodeInstance, IScriptNodeInstance
    {
        private readonly ScriptContainer<ISubShader> script;
        private readonly RenderDevice device;

        private GenericDataSourcePin<ISubShader> functionOut;

        public SubShaderScriptNode(ScriptContainer<ISubShader> script, RenderDevice device)
        {
            this.script = script;
            this.device = device;
            this.script.InitializeScript = s => s.Initialize(this.device, ShaderManager.Instance);
        }

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            // Only the editing app (Normal) has a script editor; elsewhere the editor drops the code
            // it is given, so the script container keeps the code itself.
            this.script.SetAsClient(container.Context.AppMode != eAppMode.Normal);
            this.functionOut = container.CreateSource<ISubShader>("Function");
        }

        /// <summary>
        /// Setting the code compiles it.
        /// </summary>
        public string Code
        {
            get { return this.script.Code; }
            set { this.script.Code = value; }
        }

        public string Extension
        {
            get { return this.script.Extension; }
        }

        public void SetTemplateCode()
        {
            this.script.SetTemplateCode("SubShader" + this.script.Extension);
        }

        public void Evaluate()
        {
            this.functionOut.Value = this.script.CompiledInstance;
        }

        public void Dispose()
        {
            this.script.Dispose();
        }
    }
}
