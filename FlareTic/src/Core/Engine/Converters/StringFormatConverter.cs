/*
 * Formats a value as text with a .NET format specifier held in an editable Format parameter, which
 * starts as "f" and is exposed through Parameters.
 */
using FlareTic.API;
using FlareTic.API.Graph;
using FlareTic.Graph;
using FlareTic.Graph.Interface;
using FlareTic.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
	public class StringFormatConverter : IConfigurableTypeConverter
	{
		private StringParameter format;

		public StringFormatConverter()
		{
			format = new StringParameter(new StringParameterConverter());
			format.Value = "f";
			format.Name = "Format";
		}


		public object Convert(object from)
		{
			// The specifier is placed inside a composite format, so "f" gives {0:f}, which turns
			// 1.5f into "1.50" in the current culture. A specifier that contains a brace can make
			// string.Format throw FormatException.
			return string.Format("{0:" + format.Value +"}", from);
		}

		public bool Warning
		{
			get { return false; }
		}

		public string WarnMessage
		{
			get { return "";}
		}

		public IEnumerable<IParameter> Parameters
		{
			get { yield return format; }
		}
	}
}
