/*
 * Exposes a node parameter as a data sink pin and keeps the two in step. While the sink is
 * connected, Update copies the incoming value into the parameter; while it is not, changes to the
 * parameter are pushed into the sink's default instead.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using System;

namespace FlareTic.Graph.Model.Automaton
{
    public interface IExposedParameter : IDisposable
    {
        [IgnoreAttribute]
        INodeParameter RawParameter { get; }
        [IgnoreAttribute]
        Node Node { get; }

        // true if changed
        Boolean Update();

        Boolean IsConnected { get; }
    }

    public class ClassExposedParameter<T> : IExposedParameter where T : class
    {
        GenericDataSinkPin<T> sink;

        readonly INodeParameter<T> parameter;

        public INodeParameter RawParameter
        {
            get
            {
                return parameter;
            }
        }

        public Node Node
        {
            get
            {
                return node;
            }
        }

        private readonly Node node;
        /// <summary>
        /// The sink takes the parameter's name and starts with its current value as default.
        /// </summary>
        public ClassExposedParameter(Node node, INodeParameter<T> parameter, IAutomatonPinFactory pinfactory)
        {
            this.node = node;
            this.parameter = parameter;
            this.parameter.ValueChanged += ParameterChanged;

            sink = pinfactory.CreateSink<T>(parameter.Name);
            sink.SetDefault(parameter.Value);
        }

        /// <summary>
        /// Returns whether the value changed. With T a reference type, != compares references, so a
        /// new object with equal content still counts as a change. When unconnected nothing is
        /// copied and false is returned.
        /// </summary>
        public bool Update()
        {
            if (sink.IsConnected)
            {
                var update = sink.Value != parameter.Value;
                parameter.Value = sink.Value;
                return update;
            }
            return false;
        }

        public bool IsConnected { get { return sink.IsConnected; } }

        /// <summary>
        /// Setting the parameter from Update fires this handler too, but the connected check makes
        /// it do nothing then.
        /// </summary>
        void ParameterChanged(object sender, EventArgs e)
        {
            if (!sink.IsConnected)
            {
                sink.SetDefault(parameter.Value);
            }
        }

        /// <summary>
        /// Only unsubscribes from the parameter; the sink is left as it is.
        /// </summary>
        public void Dispose()
        {
            this.parameter.ValueChanged -= ParameterChanged;
        }
    }
}
