/*
 * Marker attribute for classes, at most one per class, carrying no data beyond its presence.
 */
using System;
using EvveTo;

namespace EvveTo.PostProcessing
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CompositeProcessorAttribute : System.Attribute
    {

        public CompositeProcessorAttribute()
        {
          
        }

    }
}
