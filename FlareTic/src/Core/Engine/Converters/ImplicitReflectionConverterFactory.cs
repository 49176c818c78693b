/*
 * Looks for a public op_Implicit whose single parameter is exactly the source type and whose
 * return type is exactly the target type, checking the source type first and then the target type.
 * CreateConverter finds the same method in that order and wraps it in an
 * ImplicitReflectionConverter.
 */
using FlareTic.API;
using System;
using System.Linq;
using System.Reflection;

namespace FlareTic.Core.Engine.Converters
{
	public class ImplicitReflectionConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			bool canCast = from.GetMethods().Where(m => m.Name == "op_Implicit"
												&& m.ReturnType == to
												&& m.GetParameters().Count() == 1
												&& m.GetParameters()[0].ParameterType == from).FirstOrDefault() != null;
			if (canCast) return true;

			canCast = to.GetMethods().Where(m => m.Name == "op_Implicit"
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
			var op = from.GetMethods().Concat(to.GetMethods()).First(m => m.Name == "op_Implicit"
												&& m.ReturnType == to
												&& m.GetParameters().Count() == 1
												&& m.GetParameters()[0].ParameterType == from);
			return new ImplicitReflectionConverter(op);
		}
	}
}
