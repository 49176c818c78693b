/*
 * Resolves shader include requests from resources embedded in the executing assembly. During
 * compilation, the compiler calls Open for each include and Close afterwards. Open tries the
 * shared includes namespace first, then a name built from BasePath, and returns null if neither
 * resource exists. Close disposes whatever stream Open returned.
 */
using System.Linq;

namespace EvveTo
{
    using System.IO;
    using System.Reflection;
    using System.Security.Cryptography;
    using SharpDX;
    using SharpDX.D3DCompiler;

    // Implementation of compiler include interface for loading shaders from Resource/* folder
    public class ShaderIncludeManager : CallbackBase, Include
    {
        private Assembly assembly = Assembly.GetExecutingAssembly();

        private string basePath;
        public string BasePath
        {
            private get
            {
                return this.basePath;
            }
            set
            {
                this.basePath = value;
            }
        }

        public void Close(Stream stream)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }

        public Stream Open(IncludeType type, string fileName, Stream parentStream)
        {
            Stream s = null;
            // used for includes
            var embeddedpath = "EvveTo.Shaders.src.includes." + fileName;
            // For a file named noise.fxh this looks up EvveTo.Shaders.src.includes.noise.fxh; the
            // include type and the parent stream are ignored.
            s = this.assembly.GetManifestResourceStream(embeddedpath);

            if (s == null)
            {
                // The fallback is BasePath, a dot and the file name; BasePath has no public
                // getter, so it must be set from outside beforehand.
                embeddedpath = this.BasePath + "." + fileName;
                s = this.assembly.GetManifestResourceStream(embeddedpath);
            }

            return s;
        }
    }

}
