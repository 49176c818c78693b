/*
 * Converts a value by invoking a static op_Implicit method through reflection and never reports a
 * warning.
 */
using FlareTic.API;
using System;
using System.Linq;
using System.Reflection;

namespace FlareTic.Core.Engine.Converters
{
	/// <summary>
	/// Calls the op_Implicit operator its factory found.
	/// </summary>
	public class ImplicitReflectionConverter : ITypeConverter
	{
		private readonly MethodInfo op;

		public ImplicitReflectionConverter(MethodInfo op)
		{
			this.op = op;
		}

		public object Convert(object from)
		{
			// The target is null because the operator is static, and any exception the operator
			// throws arrives wrapped in TargetInvocationException.
			return op.Invoke(null, new object[] { from });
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
