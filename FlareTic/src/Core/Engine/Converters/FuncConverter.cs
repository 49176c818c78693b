/*
 * Wraps a delegate as an ITypeConverter: Convert unboxes the object to TFrom and calls the
 * delegate, and Warning and WarnMessage return the flag and text given at construction.
 */
using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
	public class FuncConverter<TFrom,TTo> : ITypeConverter
	{
		private readonly Func<TFrom, TTo> convertFunc;

		private readonly bool warning;
		private readonly string message;

		public FuncConverter(Func<TFrom, TTo> func, bool warning, string message)
		{
			convertFunc = func;
			this.warning = warning;
			this.message = message;
		}

		public object Convert(object from)
		{
			// A value of another type throws InvalidCastException, and a null with a value-type
			// TFrom throws NullReferenceException.
			return convertFunc((TFrom)from);
		}

		public bool Warning
		{
			get { return warning; }
		}

		public string WarnMessage
		{
			get { return message; }
		}

	}
}
