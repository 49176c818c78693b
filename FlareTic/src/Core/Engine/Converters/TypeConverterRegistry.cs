/*
 * Picks a converter for a pair of types from a set of factories; the first factory in enumeration
 * order that accepts the pair wins. Registry is a static slot holding one shared instance.
 */
using FlareTic.API;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Core.Engine.Converters
{
    public class TypeConverterRegistry
    {
        readonly IEnumerable<ITypeConverterFactory> converters; 
        readonly ILogConsole logger;
	 
	    public TypeConverterRegistry(IEnumerable<ITypeConverterFactory> converters, ILogConsole logger)
	    {
		    this.converters = converters;
		    this.logger = logger;
	    }

        /// <summary>
        /// True when at least one factory accepts the pair.
        /// </summary>
        public bool CanConvert(Type from, Type to)
        {
            return !(converters.Where(tc => tc.CanConvert(from, to)).FirstOrDefault() == null);
        }

	    /// <summary>
	    /// Check CanConvert first: First throws InvalidOperationException when no factory accepts
	    /// the pair. Each request is logged at verbose level, and a warning the converter reports
	    /// is logged too.
	    /// </summary>
	    public ITypeConverter GetConverter(Type from, Type to)
	    {
            logger.Log( eNotificationSeverity.VERBOSE, String.Format("Creating Converter from {0} to {1}",from.Name, to.Name));
		    var factory = converters.Where(f => f.CanConvert(from, to)).First();

		    var typeconverter = factory.CreateConverter(from, to);
            if (typeconverter.Warning)
            {
                logger.Log(eNotificationSeverity.Warning, typeconverter.WarnMessage);
            }

		    return typeconverter;
	    }

        public static TypeConverterRegistry Registry { get; set;}
    }
}
