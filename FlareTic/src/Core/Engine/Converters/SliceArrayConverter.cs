/*
 * Picks one element from a list, at the position set by an editable Index parameter that starts at
 * 0 and is exposed through Parameters, so the position can be changed after creation.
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
	public class SliceArrayConverter<T> : IConfigurableTypeConverter
	{
		private IntParameter index;

		public SliceArrayConverter()
		{
			index = new IntParameter(new StringParameterConverter());
			index.Value = 0;
			index.Name = "Index";
		}

		public object Convert(object from)
		{
			// Input that does not implement IList<T> throws InvalidCastException.
			var arr = (IList<T>)from;
			// The index wraps modulo the count: with 3 items, 4 picks item 1 and -1 picks item 2.
			// An empty list throws.
			return arr[FlareTic.Core.Maths.MathUtils.Zmod(index.Value, arr.Count)];
		}

		public bool Warning
		{
			get { return false; }
		}

		public string WarnMessage
		{
			get { return "Converting from array to scalar"; }
		}

		public IEnumerable<IParameter> Parameters
		{
			get { yield return index; }
		}
	}
}
