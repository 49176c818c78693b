/*
 * Binds a struct-valued node parameter to a sink pin created under the parameter's name. While the
 * sink is unconnected, parameter changes are copied into the sink's default value. While it is
 * connected, Update copies the sink value into the parameter and reports whether it changed.
 * Dispose unsubscribes from ValueChanged.
 */
using FlareTic.API;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using System;

namespace FlareTic.Graph.Model.Automaton
{
    public class StructExposedParameter<T> : IExposedParameter where T : struct
    {
        private readonly INodeParameter<T> parameter;
        private readonly GenericDataSinkPin<T> sink;
        private readonly Core.Model.Graph.Node node;

        public INodeParameter RawParameter { get { return parameter; } }

        public Core.Model.Graph.Node Node { get { return node; } }

        public StructExposedParameter(Core.Model.Graph.Node node,INodeParameter<T> parameter, IAutomatonPinFactory pinfactory)
        {
            this.node = node;
            this.parameter = parameter;
            this.parameter.ValueChanged += ParameterChanged;
            this.sink = pinfactory.CreateSink<T>(this.parameter.Name);
            // The sink starts from the parameter's current value.
            this.sink.SetDefault(parameter.Value);
        }

        private void ParameterChanged(object sender, EventArgs e)
        {
            //if we are not automated, then we can change the sink
            if (!sink.IsConnected)
            {
                sink.SetDefault(parameter.Value);
            }
        }

        public bool IsConnected { get { return sink.IsConnected; } }


        public bool Update()
        {
            if (sink.IsConnected)
            {
                // The comparison comes before the assignment. For example, sink 2 and parameter 1
                // gives true. The assignment raises ValueChanged, but ParameterChanged leaves the
                // sink alone because it is connected.
                bool changed = !sink.Value.Equals(parameter.Value);
                parameter.Value = sink.Value;
                return changed;
            }
            else
            {
                return false;
            }
        }

        public void Dispose()
        {
            parameter.ValueChanged -= ParameterChanged; 
        }
    }
}
