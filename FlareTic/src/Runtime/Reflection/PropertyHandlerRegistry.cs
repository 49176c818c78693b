/*
 * Keeps a sequence of factories and looks one up by exact property type. When several factories
 * match, the first one in enumeration order wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlareTic.Runtime.Reflection
{
    public class PropertyHandlerRegistry<T> where T : IPropertyHandlerFactory
    {
        IEnumerable<T> factories;

        public PropertyHandlerRegistry(IEnumerable<T> factories)
        {
            if(factories == null){
                throw new ArgumentNullException("factories");
            }

            // The sequence is stored as given and enumerated again on every lookup.
            this.factories = factories;
        }

        public PropertyHandlerRegistry(params T[] factories)
        {
            if (factories == null)
            {
                throw new ArgumentNullException("factories");
            }

            this.factories = factories;
        }

        IEnumerable<T> SearchCandidate(Type propertyType)
        {
            // Only exact equality counts, so a factory for a base type or interface does not match
            // a derived property type.
            return factories.Where(f => f.PropertyType == propertyType);
        }

        public bool HasCandidate(Type propertyType)
        {
            return SearchCandidate(propertyType).FirstOrDefault() != null;
        }

        public T GetFactory(Type propertyType)
        {
            // Throws InvalidOperationException when there is no match, so call HasCandidate first.
            return SearchCandidate(propertyType).First();
        }
    }
}
