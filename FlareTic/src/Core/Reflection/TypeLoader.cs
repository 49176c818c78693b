using System;
using System.Linq;
using System.Reflection;
using FlareTic.Common.Reflection;

namespace FlareTic.Core.Reflection
{
    /// <summary>
    /// Finds, in the assemblies of a folder, the concrete classes that implement TInterface and
    /// carry TAttribute.
    /// </summary>
    public class TypeLoader<TInterface, TAttribute> where TAttribute : Attribute
    {
        private readonly string path;

        /// <summary>
        /// Raised by Scan for each type found, once per TAttribute on it.
        /// </summary>
        public event Action<Type, TAttribute> OnTypeFound;

        public TypeLoader(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Loads the folder's .dll and .exe assemblies (skipping those that fail to load) and
        /// raises OnTypeFound for the matching types. Attributes are not inherited.
        /// </summary>
        public void Scan()
        {
            var lister = new AssemblyLister();
            lister.AddFolder(path, false);

            foreach (var assembly in lister.Assemblies)
            {
                foreach (var type in GetTypes(assembly))
                {
                    if (!type.IsClass || type.IsAbstract || !typeof(TInterface).IsAssignableFrom(type))
                        continue;

                    foreach (TAttribute attribute in type.GetCustomAttributes(typeof(TAttribute), false))
                    {
                        var handler = OnTypeFound;
                        if (handler != null)
                            handler(type, attribute);
                    }
                }
            }
        }

        /// <summary>
        /// The assembly's types, less those that can't be loaded (e.g. a dependency is missing).
        /// </summary>
        private static Type[] GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
