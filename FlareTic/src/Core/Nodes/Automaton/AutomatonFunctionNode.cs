using FlareTic.Graph.Interface;
using System;
using System.Reflection;

namespace FlareTic.Core.Nodes.Automaton
{
    /// <summary>
    /// Wraps a reflected method as a node, with one pin per parameter plus one for the return
    /// value.
    /// </summary>
    public class AutomatonFunctionNode : FlareTic.Graph.Interface.IAutomatonNodeInstance, FlareTic.API.INodeInstance<FlareTic.Graph.Interface.IAutomatonNodeContainer>, FlareTic.API.INodeInstance, System.IDisposable
    {
        protected FlareTic.Graph.Interface.IAutomatonNodeContainer container;

        public AutomatonFunctionNode() 
        {
        }

        public void Evaluate()
        {
        }
        
        protected virtual void ContainerAssigned()
        {
        }

        public void AssignContainer(IAutomatonNodeContainer container)
        {
            // The field is set before the hook runs, so overrides of ContainerAssigned can already
            // use the container.
            this.container = container;
            this.ContainerAssigned();
        }

        /// <summary>
        /// Pins are built in parameter declaration order. A ref parameter has IsOut false, so it
        /// gets only an input pin. The return value's output pin comes after all parameter pins;
        /// a void method has none.
        /// </summary>
        public void AssignMethod(MethodInfo function)
        {
            var parameters = function.GetParameters();
            foreach(var pi in parameters)
            {
                if(!pi.IsOut)
                {
                    this.BuildInput(pi);
                }
                else
                {
                    this.BuildOutput(pi);
                }
            }
            if(function.ReturnType != typeof(void))
            {
                this.BuildOutput(function.ReturnParameter);
            }
        }

        private void BuildOutput(ParameterInfo pi)
        {
           // CreateSource is closed over the parameter's type (without its by-reference mark), so
           // the pin's type matches the parameter.
           var method = typeof(FlareTic.Graph.Interface.IAutomatonNodeContainer).GetMethod(nameof(IAutomatonNodeContainer.CreateSource)).MakeGenericMethod(pi.ParameterType.IsByRef ? pi.ParameterType.GetElementType() : pi.ParameterType);
           var compiled = (Func<string, object>)Delegate.CreateDelegate(typeof(Func<string, object>), this.container, method);
           compiled(pi.Name);
        }

        private void BuildInput(ParameterInfo pi)
        {
            // CreateSink is closed over the parameter's type (without its by-reference mark), so
            // the pin's type matches the parameter.
            var method = typeof(FlareTic.Graph.Interface.IAutomatonNodeContainer).GetMethod(nameof(IAutomatonNodeContainer.CreateSink), new Type[] { typeof(string) }).MakeGenericMethod(pi.ParameterType.IsByRef ? pi.ParameterType.GetElementType() : pi.ParameterType);
            var compiled = (Func<string, object>)Delegate.CreateDelegate(typeof(Func<string, object>), this.container, method);
            compiled(pi.Name);
        }


        public void Dispose()
        {
        }
    }
}
