using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FlareTic.Common.Reflection
{
    /// <summary>
    /// Collects the assemblies to scan for types, each once (by full name).
    /// </summary>
    public class AssemblyLister
    {
        private readonly List<Assembly> assemblies = new List<Assembly>();

        public List<Assembly> Assemblies
        {
            get { return assemblies; }
        }

        /// <summary>
        /// Adds the assemblies loaded in the current app domain. Dynamic ones are left out, as
        /// they can't list their exported types.
        /// </summary>
        public void AddDomain()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.IsDynamic)
                    Add(assembly);
            }
        }

        /// <summary>
        /// Loads and adds the folder's .dll and .exe files; files that are not .NET assemblies or
        /// fail to load are skipped.
        /// </summary>
        public void AddFolder(string path, bool recursive)
        {
            var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var files = new List<string>(Directory.GetFiles(path, "*.dll", option));
            files.AddRange(Directory.GetFiles(path, "*.exe", option));

            foreach (var file in files)
            {
                try
                {
                    Add(Assembly.LoadFrom(file));
                }
                catch (BadImageFormatException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        private void Add(Assembly assembly)
        {
            foreach (var known in assemblies)
            {
                if (known.FullName == assembly.FullName)
                    return;
            }
            assemblies.Add(assembly);
        }
    }
}
