/*
 * Wraps a node parameter as an exposed parameter for automation, picking the struct or class
 * wrapper according to the constraint the value type meets; both get the owning node, the
 * parameter and the automaton pin factory.
 */
using FlareTic.API;
using FlareTic.Core.Model.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Graph.Model;
using FlareTic.Graph.Model.Automaton;
using System;

namespace FlareTic.Core.Engine.Parameters.Exposed
{
    public class ExposedParameterFactory
    {

        public static IExposedParameter CreateStruct<T>(Node n, INodeParameter<T> p, IAutomatonPinFactory factory) where T : struct, IEquatable<T>
        {
            return new StructExposedParameter<T>(n, p, factory);
        }

        public static IExposedParameter CreateClass<T>(Node n, INodeParameter<T> p, IAutomatonPinFactory factory) where T : class
        {
            return new ClassExposedParameter<T>(n, p, factory);
        }

    }
}
