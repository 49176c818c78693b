/*
 * Turns an FFTState into an OSCMessage. The address comes from a Message parameter that starts as
 * /msg and is exposed through Parameters, so it can be edited after the converter is created, and
 * each call to Convert reads its current value.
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
	public class FFFToOSCConverter : IConfigurableTypeConverter
	{
		private StringParameter message;

		public FFFToOSCConverter()
		{
			message = new StringParameter(new StringParameterConverter());
			message.SetStringType(eStringType.OSCAdress);
			message.Value = "/msg";
			message.Name = "Message";
		}

		public object Convert(object from)
		{
			// Any other object type throws InvalidCastException. A null passes the cast, and like
			// missing Data, it yields null.
			FFTState state = (FFTState)from;

			if (state != null && state.Data != null)
			{
				return new OSCMessage(message.Value, state.Data);
			}
			else
			{
				return null;
			}
		}

		public bool Warning
		{
			get { return false; }
		}

		public string WarnMessage
		{
			get{return "";}
		}

		public IEnumerable<IParameter> Parameters
		{
			get { yield return message; }
		}
	}
}
