/*
 * Builds converters from a user-defined explicit conversion operator. CanConvert looks for a
 * public op_Explicit whose one parameter is exactly the source type and whose return type is
 * exactly the target type, first on the source type and then on the target type. CreateConverter
 * picks that method in the same order and wraps it in an ExplicitReflectionConverter.
 */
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
			// Types must match exactly, so an operator that takes a base class or interface of the
			// source type is not found.
			bool canCast = from.GetMethods().Where(m => m.Name=="op_Explicit" 
				                                && m.ReturnType == to
												&& m.GetParameters().Count() == 1
				                                && m.GetParameters()[0].ParameterType == from).FirstOrDefault() != null;
			if (canCast) return true;

			canCast = to.GetMethods().Where(m => m.Name=="op_Explicit" 
				                                && m.ReturnType == to
												&& m.GetParameters().Count() == 1
				                                && m.GetParameters()[0].ParameterType == from).FirstOrDefault() != null;
			return canCast;
		}

		/// <summary>
		/// Call this only after CanConvert returned true for the same pair; otherwise First throws
		/// InvalidOperationException.
		/// </summary>
		public ITypeConverter CreateConverter(Type from, Type to)
		{
			// The operator CanConvert found, on the source type or else on the target type.
			var op = from.GetMethods().Concat(to.GetMethods()).First(m => m.Name == "op_Explicit"
												&& m.ReturnType == to
												&& m.GetParameters().Count() == 1
												&& m.GetParameters()[0].ParameterType == from);
			return new ExplicitReflectionConverter(op);
		}
	}
}
