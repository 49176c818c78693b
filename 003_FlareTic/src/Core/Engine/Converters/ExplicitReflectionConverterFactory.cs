using System;
using System.Linq;
using FlareTic.API;
using System.Reflection;

namespace FlareTic.Core.Engine.Converters
{
	public class ExplicitReflectionConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			// Looks for a public op_Explicit declared on the source type that takes exactly the
			// source type and returns exactly the target type; inherited or base-typed operators
			// do not match.
			bool canCast = from.GetMethods().Where(m => m.Name=="op_Explicit" 
				                                && m.ReturnType == to
												&& m.GetParameters().Count() == 1
				                                && m.GetParameters()[0].ParameterType == from).FirstOrDefault() != null;
			if (canCast) return true;

			// The operator may instead be declared on the target type, so that type is searched
			// with the same rule.
			canCast = to.GetMethods().Where(m => m.Name=="op_Explicit" 
				                                && m.ReturnType == to
												&& m.GetParameters().Count() == 1
				                                && m.GetParameters()[0].ParameterType == from).FirstOrDefault() != null;
			return canCast;
		}

		/// <summary>
		/// The converter is stateless; the type arguments are not passed on.
		/// </summary>
		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new ExplicitReflectionConverter();
		}
	}
}
