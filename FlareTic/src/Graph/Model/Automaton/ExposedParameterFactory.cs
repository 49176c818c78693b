/*
 * Chooses the generic exposed-parameter wrapper that matches a parameter's runtime type and builds
 * it by reflection. It passes the node, the parameter and the pin factory to the wrapper's
 * constructor.
 */
using System;
using FlareTic.API;
using FlareTic.Core.Model.Graph;

namespace FlareTic.Graph.Model.Automaton
{
    public class ExposedParameterFactory
    {
        public static IExposedParameter Create(Node n, INodeParameter p, IAutomatonPinFactory pinFactory)
        {
            // Null means not exposable: either NonExposable is set or the type, such as an
            // interface, is neither a value type nor a class.
            if (p.NonExposable) return null;

            Type parameterType = p.ParameterType;

            Type requiredExposedParameterType = null;

            if (parameterType.IsValueType)
            {
                // For example, a float parameter gives StructExposedParameter<float>; an enum one
                // is exposed the same way.
                requiredExposedParameterType = typeof(StructExposedParameter<>).MakeGenericType(new Type[] { parameterType });
            }
            else if (parameterType.IsClass)
            {
                // For example, a string parameter gives ClassExposedParameter<string>.
                requiredExposedParameterType = typeof(ClassExposedParameter<>).MakeGenericType(new Type[] { parameterType });
            }
            else return null;

            // The closed type needs a public constructor taking these three arguments in this
            // order, or Activator throws.
            return (IExposedParameter)Activator.CreateInstance(requiredExposedParameterType, new object[] { n, p, pinFactory });
        }
    }
}
