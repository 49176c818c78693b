/*
 * An int parameter with a min and max limit and a controller choice. Both limits start at 0 and
 * are stored by SetLimit exactly as given. The controller starts as eIntController.Default and
 * changes only through SetController.
 */
using FlareTic.API;
using FlareTic.Runtime.Serialization;

namespace FlareTic.Graph.Interface
{
    public class IntParameter : GenericParameter<int>, ILimit<int>
    {
        eIntController controller = eIntController.Default;
        public IntParameter(StringParameterConverter sp)
            : base(sp)
        {

        }
        public int MinValue { get; private set; }

        public int MaxValue { get; private set; }

        public void SetLimit(int minvalue, int maxvalue)
        {
            MinValue = minvalue;
            MaxValue = maxvalue;
        }

        public void SetController(eIntController controller)
        {
            this.controller = controller;
        }

        public eIntController Controller
        {
            get { return controller; }
        }
    }
}
