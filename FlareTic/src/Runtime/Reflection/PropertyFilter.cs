/*
 * Picks out the public properties of a type that pass a check supplied by a subclass and whose
 * exact property type has a factory in the registry. Each such property is paired with the first
 * factory that matches it. PredicatedPropertyFilter gets its check from a predicate passed in by
 * the caller.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Runtime.Reflection
{
    public abstract class PropertyFilter<T> where T : IPropertyHandlerFactory
    {
        PropertyHandlerRegistry<T> registry;

        protected abstract bool IsPropertyAllowed(PropertyInfo propertyInfo);

        public PropertyFilter(PropertyHandlerRegistry<T> registry)
        {
            if(registry == null){
                throw new ArgumentNullException("registry");
            }

            this.registry = registry;
        }

        public IEnumerable<Tuple<PropertyInfo, T>> ReflectType(Type type)
        {
            // The query is lazy, so the check and the registry lookups run again every time the
            // returned sequence is enumerated.
            var properties = type.GetProperties().Where(p => IsPropertyAllowed(p) && registry.HasCandidate(p.PropertyType));
            // GetFactory uses First, which throws when nothing matches; the HasCandidate test
            // above ensures there is a match.
            return properties.Select(p => new Tuple<PropertyInfo, T>(p, registry.GetFactory(p.PropertyType)));
        }
    }

    public class PredicatedPropertyFilter<T> : PropertyFilter<T> where T : IPropertyHandlerFactory
    {
        Predicate<PropertyInfo> predicate;

        public PredicatedPropertyFilter(PropertyHandlerRegistry<T> registry, Predicate<PropertyInfo> predicate)
            : base(registry)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            this.predicate = predicate;
        }

        protected override bool IsPropertyAllowed(PropertyInfo propertyInfo)
        {
            return predicate(propertyInfo);
        }
    }

}
