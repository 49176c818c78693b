/*
 * Matches only TimeSpan to float and returns a new TimeSpanToSecondsConverter, the reverse of the
 * seconds-to-TimeSpan factory.
 */
using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.Timing
{
	public class TimeSpanToSecondsConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			return from == typeof(TimeSpan) && to == typeof(float);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new TimeSpanToSecondsConverter();
		}
	}
}
