/*
 * Wraps a value in an OSCMessage whose address is the current value of an editable Message
 * parameter, which starts as /msg and is exposed through Parameters. Convert passes its input on
 * unchanged, with no cast or null check.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Core.OSC;
using FlareTic.Core.States;
using FlareTic.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.OSC
{
	public class StringToOSCConverter : IConfigurableTypeConverter
	{
		private StringParameter message;

		public StringToOSCConverter()
		{
			message = new StringParameter(new StringParameterConverter());
			message.SetStringType(eStringType.OSCAdress);
			message.Value = "/msg";
			message.Name = "Message";
		}

		public object Convert(object from)
		{
			return new OSCMessage(message.Value, from);
		}

		public bool Warning
		{
			get { return false; }
		}

		public string WarnMessage
		{
			get { return ""; }
		}

		public IEnumerable<IParameter> Parameters
		{
			get { yield return message; }
		}
	}
}
