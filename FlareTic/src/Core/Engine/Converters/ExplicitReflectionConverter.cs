/*
 * Type converter that calls a reflected method with the value as its only argument, and always
 * reports a data-loss warning.
 */
using FlareTic.API;
using System;
using System.Linq;
using System.Reflection;

namespace FlareTic.Core.Engine.Converters
{
    public class ExplicitReflectionConverter: ITypeConverter
    {
        private readonly MethodInfo op;

        public ExplicitReflectionConverter(MethodInfo op)
        {
            this.op = op;
        }

        public object Convert(object from)
        {
            // The null target means op must be a static method taking one parameter, such as an
            // explicit conversion operator; otherwise Invoke throws.
            return op.Invoke(null, new object[] { from });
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
