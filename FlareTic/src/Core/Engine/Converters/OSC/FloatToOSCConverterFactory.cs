/*
 * Matches only float to OSCMessage and gives each request a new FloatToOSCConverter with its own
 * address parameter.
 */
using FlareTic.API;
using FlareTic.Core.OSC;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.OSC
{
	public class FloatToOSCConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			return from == typeof(float) && to == typeof(OSCMessage);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new FloatToOSCConverter();
		}
	}
}
