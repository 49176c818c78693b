/*
 * Matches only float to string and gives each request a new StringFormatConverter, so each
 * converter has its own format parameter.
 */
using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
	public class FloatToStringConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			return from == typeof(float) && to == typeof(string);

		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new StringFormatConverter();
		}
	}
}
