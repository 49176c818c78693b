using System.IO;
using System.Reflection;
using EvveTo;

namespace FlareTic.Core.DX11.Utils
{
    /// <summary>
    /// Reads shader source from the resources embedded in the EvveTo assembly, under
    /// EvveTo.Shaders.src (where the include handler looks too).
    /// </summary>
    public class EmbeddedShaderCache : IShaderCache
    {
        private readonly Assembly assembly = typeof(IShaderManager).Assembly;

        public string GetCode(string key)
        {
            using (var s = assembly.GetManifestResourceStream("EvveTo.Shaders.src." + key))
            {
                if (s == null) return null;
                using (var reader = new StreamReader(s))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
