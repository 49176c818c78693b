/*
 * Matches only FFTState to OSCMessage and creates a new FFFToOSCConverter for each request, so
 * each one keeps its own address parameter.
 */
using FlareTic.API;
using FlareTic.Core.OSC;
using FlareTic.Core.States;
using FlareTic.Graph;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.OSC
{
	public class FFFToOSCConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			return from == typeof(FFTState) && to == typeof(OSCMessage);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new FFFToOSCConverter();
		}

	}
}
