/*
 * Declares an attribute that attaches one non-null name string to a property and reads it back
 * through Name.
 */
namespace EvveTo
{
    using System;

    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class PropertyNameAttribute : System.Attribute
    {
        private readonly string name;
        public string Name
        {
            get
            {
                return name;
            }
        }
        public PropertyNameAttribute(string name)
        {
            // A null name is rejected when the attribute is built, so Name never returns null.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.name = name;
        }
    }
}
