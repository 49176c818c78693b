using FlareTic.API;
using FlareTic.Runtime.Serialization;

namespace FlareTic.Graph.Interface
{
    /// <summary>
    /// String parameter whose StringType is String until SetStringType is called.
    /// </summary>
    public class StringParameter : GenericParameter<string>, IStringType
    {
        public StringParameter(StringParameterConverter sp)
            : base(sp)
        {
            StringType = eStringType.String;
        }

        public eStringType StringType { get; private set; }

        public void SetStringType(eStringType type)
        {
            StringType = type;
        }
    }
}
