using System.Reflection;
using EvveTo.Modules.SubShaders;
using FeralTic.DX11;
using FlareTic.API;
using FlareTic.API.DX11;
using FlareTic.Core.DX11.Utils;
using FlareTic.Graph.Interface;

namespace FlareTic.Core.DX11.Library
{
    /// <summary>
    /// A library function as a sub-shader, on pin "Function". One type serves every key of its
    /// builder, so it carries no node attribute: its metadata's SystemName is the key it was
    /// loaded by ("flt.sg." + prefix + "library.function"), and the node reads library and
    /// function from it.
    /// </summary>
    public class LibraryFunctionNode<T> : ISceneGraphNodeInstance where T : IFunctionBuilder, new()
    {
        private static readonly MethodInfo registerProperties = typeof(INodeContainer).GetMethod("RegisterProperties");

        private readonly RenderDevice device;
        private readonly T builder = new T();

        private ISceneGraphNodeContainer container;
        private GenericDataSourcePin<ISubShader> functionOut;

        public LibraryFunctionNode(RenderDevice device)
        {
            this.device = device;
        }

        public void AssignContainer(ISceneGraphNodeContainer container)
        {
            this.container = container;
            this.functionOut = container.CreateSource<ISubShader>("Function");
            this.CreateFunction();
        }

        public void Evaluate()
        {
        }

        /// <summary>
        /// Makes the builder's sub-shader for the key, initializes it and registers the properties
        /// it has after Initialize. No sub-shader: the pin stays null.
        /// </summary>
        private void CreateFunction()
        {
            string name = this.container.Metadata.SystemName.Substring(("flt.sg." + this.builder.Prefix).Length);
            int dot = name.IndexOf('.');
            ISubShader shader = this.builder.Create(name.Substring(0, dot), name.Substring(dot + 1));
            if (shader == null) return;

            shader.Initialize(this.device, ShaderManager.Instance);

            // Properties is typed by the sub-shader (ISubShader<TProperties>), and RegisterProperties
            // reads the properties of its type argument, so it is called with the runtime type.
            object properties = shader.GetType().GetProperty("Properties").GetValue(shader, null);
            registerProperties.MakeGenericMethod(properties.GetType()).Invoke(this.container, new object[] { properties, null, null });

            this.functionOut.Value = shader;
        }

        public void Dispose()
        {
            if (this.functionOut.Value != null)
            {
                this.functionOut.Value.Dispose();
            }
        }
    }
}
