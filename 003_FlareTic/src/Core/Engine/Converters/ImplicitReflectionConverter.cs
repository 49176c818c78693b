using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
	/// <summary>
	/// Returns the input unchanged, relying on the runtime value already being usable as the target
	/// type.
	/// </summary>
	public class ImplicitReflectionConverter : ITypeConverter
	{
		public object Convert(object from)
		{
			return from;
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
