using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters.Timing
{
	public class SecondsToTimeSpanConverter : ITypeConverter
	{
		public object Convert(object from)
		{
			// Unboxing requires a boxed float; a boxed double or int throws InvalidCastException.
			// The value is widened to double for FromSeconds, which throws on NaN or on values
			// outside the TimeSpan range.
			return TimeSpan.FromSeconds((float)from);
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
