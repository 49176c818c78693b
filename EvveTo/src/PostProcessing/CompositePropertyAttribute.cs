/*
 * Marker attribute for properties, at most one per property; only its presence carries meaning.
 */
using System;

namespace EvveTo.PostProcessing
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CompositePropertyAttribute : Attribute
    {
        public CompositePropertyAttribute()
        {
           
        }


    }
}
