/*
 * Property attribute with an Optional flag, which is false unless passed; at most one per
 * property.
 */
using System;

namespace EvveTo.PostProcessing
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ImportPropertyAttribute : Attribute
    {
        public ImportPropertyAttribute(bool optional = false)
        {
            this.Optional = optional;
        }

        public bool Optional {  get; private set; }

    }
}
