/*
 * Maps value types to builders that create node parameters through the container, so callers can
 * ask whether a type is supported and build a typed parameter by name. float, int, bool and string
 * are registered at construction, and every parameter built here shares the one
 * StringParameterConverter instance.
 */
using FlareTic.API;
using FlareTic.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace FlareTic.Core.Engine.Parameters
{
	public class ParameterRegistry<T> where T:IPinFactory
	{
		private Dictionary<Type, Func<string, StringParameterConverter, INodeParameter>> builders = new	Dictionary<Type, Func<string, StringParameterConverter, INodeParameter>>();

		StringParameterConverter sConv = new StringParameterConverter();

        public ParameterRegistry(AbstractNodeContainer<T> container)
		{
			this.RegisterBuilder<Single>(container.DoCreateParameter<FloatParameter>);
			this.RegisterBuilder<int>(container.DoCreateParameter<IntParameter>);
			this.RegisterBuilder<bool>(container.DoCreateParameter<BoolParameter>);
			this.RegisterBuilder<string>(container.DoCreateParameter<StringParameter>);
        }

		private void RegisterBuilder<TType>(Func<string, StringParameterConverter, INodeParameter>	parameterbuilder)
		{
			// Dictionary.Add throws if the same type is registered twice.
			builders.Add(typeof(TType), parameterbuilder);
		}

		public bool CanCreate<TType>()
		{
			return builders.ContainsKey(typeof(TType));
		}

		public INodeParameter<TType> Create<TType>(string name)
		{
            // The indexer throws KeyNotFoundException for a type with no builder, so check
            // CanCreate first; the 'as' cast yields null if the builder returns something other
            // than GenericParameter<TType>.
            return builders[typeof(TType)](name, sConv) as GenericParameter<TType>;
		}
	}
}
