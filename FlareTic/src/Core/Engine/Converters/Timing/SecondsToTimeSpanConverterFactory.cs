/*
 * Matches only float to TimeSpan and returns a new SecondsToTimeSpanConverter, which reads the
 * float as a number of seconds.
 */
using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.Timing
{
	public class SecondsToTimeSpanConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			return to == typeof(TimeSpan) && from == typeof(float);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new SecondsToTimeSpanConverter();
		}
	}
}
