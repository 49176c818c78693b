/*
 * Matches exactly string to OSCMessage and builds a new StringToOSCConverter for each call, so
 * each converter has its own Message address parameter starting at /msg.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.OSC;
using FlareTic.Core.States;
using FlareTic.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Runtime.Serialization;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.OSC
{
	public class StringToOSCConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			return from == typeof(string) && to == typeof(OSCMessage);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new StringToOSCConverter();
		}
	}
}
