using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
    public class ExplicitReflectionConverter: ITypeConverter
    {
        public object Convert(object from)
        {
            return from;
        }


        public bool Warning
        {
            get
            {
                return true;
            }
        }

        public string WarnMessage
        {
            get
            {
                return "Using Explicit reflection converter, possible loss of data";
            }

        }
    }
}
