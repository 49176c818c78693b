/*
 * Reflection helpers: EvveToAllowProperty rejects properties marked with IgnoreAttribute, and
 * EvveToName returns a PropertyNameAttribute's Name or else the property's own name.
 */
using System.Reflection;

namespace EvveTo
{
    public static class PropertyExtentions
    {
        public static bool EvveToAllowProperty(this PropertyInfo pi)
        {
            var attr = pi.GetCustomAttribute<IgnoreAttribute>();
           return attr == null;
        }

        public static string EvveToName(this PropertyInfo pi)
        {
            var attr = pi.GetCustomAttribute<PropertyNameAttribute>();
            if (attr != null) return attr.Name;
            else return pi.Name;
        }
    }
}
