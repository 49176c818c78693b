/*
 * A bool parameter that starts true with plain Bool behaviour; SetBehaviour can switch that later,
 * and RaiseBang fires the value-changed notification without changing the value.
 */
using FlareTic.API;
using FlareTic.Runtime.Serialization;

namespace FlareTic.Graph.Interface
{
    public class BoolParameter : GenericParameter<bool>, INodeParameter<bool>, IBoolBehaviour
    {
        public eBoolType Behaviour { get; private set; }

        public BoolParameter(StringParameterConverter sp)
            : base(sp)
        {
            this.Value = true;
            Behaviour = eBoolType.Bool;
        }

        public void SetBehaviour(eBoolType boolType)
        {
            Behaviour = boolType;
        }

        public void RaiseBang()
        {
            RaiseValueChanged();
        }

       
    }
}
