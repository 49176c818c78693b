/*
 * Reads a project's files from an assembly's manifest resources instead of a folder. The resource
 * names are read once in the constructor, and Exists checks a path against that set. LoadText and
 * LoadBytes go through Open, which throws FileNotFoundException when no resource has the mapped
 * name. RootPath returns the prefix, not a folder path.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FlareTic.Core.IO
{
    /// <summary>
    /// Files embedded in an assembly as manifest resources named
    /// "&lt;prefix&gt;.&lt;path with '\' and '/' read as '.'&gt;", e.g. "state\a.state" under prefix
    /// "App.app" is "App.app.state.a.state".
    /// </summary>
    public class EmbeddedFileSystem : IFileSystem
    {
        private readonly Assembly assembly;
        private readonly string prefix;
        private readonly HashSet<string> names;

        public EmbeddedFileSystem(Assembly assembly, string prefix)
        {
            this.assembly = assembly;
            this.prefix = prefix;
            this.names = new HashSet<string>(assembly.GetManifestResourceNames());
        }

        public string RootPath
        {
            get { return prefix; }
        }

        public bool Exists(string path)
        {
            return names.Contains(GetResourceName(path));
        }

        public string LoadText(string path)
        {
            // Disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(Open(path)))
            {
                return reader.ReadToEnd();
            }
        }

        public byte[] LoadBytes(string path)
        {
            using (var stream = Open(path))
            using (var bytes = new MemoryStream())
            {
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        private Stream Open(string path)
        {
            string name = GetResourceName(path);
            var stream = assembly.GetManifestResourceStream(name);
            if (stream == null)
                throw new FileNotFoundException("No embedded resource " + name, path);
            return stream;
        }

        private string GetResourceName(string path)
        {
            // Since '\', '/' and '.' all end up as '.', paths such as "a/b.c" and "a.b.c" map to
            // the same resource.
            return prefix + "." + path.Replace('\\', '.').Replace('/', '.');
        }
    }
}
