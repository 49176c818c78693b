using System;

namespace EvveTo
{
    /// <summary>
    /// Marks a property to be skipped; EvveToAllowProperty returns false when it is present.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Property,  AllowMultiple = false)]
    public class IgnoreAttribute : System.Attribute
    {
        public IgnoreAttribute()
        {
           
        }
    }
}
