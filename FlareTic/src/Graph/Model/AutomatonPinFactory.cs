/*
 * Creates typed source and sink pins for automaton nodes; each call passes the name, the matching
 * ePinDirection and true to DynamicPinFactory.CreatePin.
 */
using FlareTic.Core.Engine.Patch.Evaluation;
using FlareTic.API.Engine.Algorithm;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using FlareTic.API;
using FlareTic.API.Graph;

namespace FlareTic.Graph.Model
{
    public class AutomatonPinFactory : DynamicPinFactory, IAutomatonPinFactory
    {
        public GenericDataSourcePin<T> CreateSource<T>(string name)
        {
            return this.CreatePin<GenericDataSourcePin<T>>(name, ePinDirection.SOURCE, true);
        }

        public GenericDataSinkPin<T> CreateSink<T>(string name)
        {
            return this.CreatePin<GenericDataSinkPin<T>>(name, ePinDirection.SINK, true);
        }
    }
}
