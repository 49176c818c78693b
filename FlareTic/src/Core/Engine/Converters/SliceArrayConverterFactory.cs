/*
 * Accepts any source type that can be assigned to IList of the target type; for a float target,
 * float[] and List<float> both match. It builds the matching SliceArrayConverter through
 * reflection.
 */
using FlareTic.API;
using FlareTic.Graph;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
	public class SliceArrayConverterFactory : ITypeConverterFactory
	{
		public bool CanConvert(Type from, Type to)
		{
			var listType = typeof(IList<>).MakeGenericType(to);
			return listType.IsAssignableFrom(from);
		}

		public ITypeConverter CreateConverter(Type from, Type to)
		{
			var converterType = typeof(SliceArrayConverter<>).MakeGenericType(to);
			// The closed generic type has a public parameterless constructor, so CreateInstance
			// returns a new converter.
			return Activator.CreateInstance(converterType) as ITypeConverter;
		}
	}
}
