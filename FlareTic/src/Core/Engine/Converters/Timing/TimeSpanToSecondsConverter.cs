/*
 * Converts a boxed TimeSpan to its total seconds as a float, so 1.5 minutes becomes 90.
 */
using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.Timing
{
	public class TimeSpanToSecondsConverter : ITypeConverter
	{
		public object Convert(object from)
		{
			var ts = (TimeSpan)from;
			// Narrowing from double can lose precision for very long spans.
			return (float)ts.TotalSeconds;
		}

		public bool Warning
		{
			get { return false; }
		}

		public string WarnMessage
		{
			get { return "";}
		}
	}
}
