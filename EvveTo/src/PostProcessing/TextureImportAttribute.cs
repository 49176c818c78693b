/*
 * Property attribute recording which kind of texture a property imports: Input, Albedo, Normals or
 * Depth; at most one per property.
 */
using System;

namespace EvveTo.PostProcessing
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class TextureImportAttribute : System.Attribute
    {
        public TextureImportAttribute(Usage usage)
        {
            this.TextureUsage = usage;
        }

        public Usage TextureUsage { get; private set; }

        public enum Usage
        {
            Input, Albedo, Normals, Depth
        }
    }
}
