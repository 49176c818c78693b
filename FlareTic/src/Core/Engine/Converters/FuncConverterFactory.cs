/*
 * Turns one fixed delegate into a factory for exactly one pair of types. The subclasses below pass
 * their lambdas to the base constructor to define the built-in number and bool conversions. Each
 * CreateConverter call returns a new FuncConverter that shares the same delegate, flag and
 * message.
 */
using FlareTic.API;
using System;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
	public abstract class FuncConverterFactory<TFrom,TTo> : ITypeConverterFactory
	{
		private readonly Func<TFrom, TTo> convertFunc;

		private readonly bool warn;
		private readonly string msg;

		public FuncConverterFactory(Func<TFrom,TTo> func, bool warning = false, string message = "")
		{
			convertFunc = func;
			warn = warning;
			msg = message;
		}

		public bool CanConvert(Type from, Type to)
		{
			// Types must be equal, so a subclass or a nullable form of TFrom or TTo does not
			// match.
			return from == typeof(TFrom) && to == typeof(TTo);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			return new FuncConverter<TFrom,TTo>(convertFunc, warn, msg);
		}
	}

	public class DoubleToFloatConverter : FuncConverterFactory<double, float>
	{
		public DoubleToFloatConverter()
			: base(i => (float)i)
		{
		}

	}

	public class DoubleToIntConverter : FuncConverterFactory<double, int>
	{
		/// <summary>
		/// checked makes NaN and values outside the int range throw OverflowException. Fractions
		/// truncate toward zero, so 2.9 gives 2 and -2.9 gives -2.
		/// </summary>
		public DoubleToIntConverter()
			: base(i => checked((int)i))
		{
		}
	}

	public class DoubleToBoolConverter : FuncConverterFactory<double, bool>
	{
		/// <summary>
		/// The threshold is one half: 0.5 gives false and 0.51 gives true.
		/// </summary>
		public DoubleToBoolConverter()
			: base(i => i > 0.5)
		{
		}

	}


	/// <summary>
	/// Ints above 2^24 can lose precision, so 16777217 becomes 16777216.
	/// </summary>
	public class IntToFloatConverter : FuncConverterFactory<int, float>
	{
		public IntToFloatConverter()
			: base(i => (float)i)
		{
		}


	}

	public class IntToDoubleConverter : FuncConverterFactory<int, double>
	{
		public IntToDoubleConverter()
			: base(i => (double)i)
		{
		}


	}

	public class IntToBoolConverter : FuncConverterFactory<int, bool>
	{
		public IntToBoolConverter()
			: base(i => i > 0)
		{
		}

	}

	public class FloatToIntConverter : FuncConverterFactory<float, int>
	{
		/// <summary>
		/// This uses the same checked truncation as DoubleToIntConverter and is the only conversion
		/// in this file that sets the warning flag and message.
		/// </summary>
		public FloatToIntConverter()
			: base(f => checked((int)f),true,"Conversion from float to int is explicit, some data can be lost")
		{
		}


	}

	public class FloatToBoolConverter : FuncConverterFactory<float, bool>
	{
		public FloatToBoolConverter()
			: base(f => f > 0.5f)
		{
		}

	}

	public class FloatToDoubleConverter : FuncConverterFactory<float, double>
	{
		public FloatToDoubleConverter()
			: base(i => i)
		{
		}


	}

	public class BoolToFloatConverter : FuncConverterFactory<bool, float>
	{
		public BoolToFloatConverter()
			: base(b => b ? 1.0f : 0.0f)
		{
		}

	}

	public class BoolToIntConverter : FuncConverterFactory<bool, int>
	{
		public BoolToIntConverter()
			: base(b => b ? 1 : 0)
		{
		}

	}

	public class BoolToDoubleConverter : FuncConverterFactory<bool, double>
	{
		public BoolToDoubleConverter()
			: base(b => b ? 1 : 0)
		{
		}

	}
}
