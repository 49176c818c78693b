/*
 * A float parameter with a min and max limit set together through SetLimit; both start at 0, and
 * SetLimit stores them without checking that min is below max.
 */
using FlareTic.API;
using FlareTic.Runtime.Serialization;

namespace FlareTic.Graph.Interface
{
    public class FloatParameter : GenericParameter<float>, ILimit<float>
    {
        public FloatParameter(StringParameterConverter sp) : base(sp)
        {

        }
        public float MinValue { get; private set; }

        public float MaxValue { get; private set; }

        public void SetLimit(float min, float max)
        {
            MinValue = min; MaxValue = max;
        }
    }
}
