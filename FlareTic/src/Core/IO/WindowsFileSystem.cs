using System.IO;

namespace FlareTic.Core.IO
{
    /// <summary>
    /// Files in a folder on disk. Paths are kept as given, '\' included (under Mono,
    /// MONO_IOMAP=all maps them).
    /// </summary>
    public class WindowsFileSystem : IFileSystem
    {
        private readonly string rootpath;

        public WindowsFileSystem(string rootpath)
        {
            this.rootpath = rootpath;
        }

        public string RootPath
        {
            get { return rootpath; }
        }

        public bool Exists(string path)
        {
            return File.Exists(GetFullPath(path));
        }

        public string LoadText(string path)
        {
            return File.ReadAllText(GetFullPath(path));
        }

        public byte[] LoadBytes(string path)
        {
            return File.ReadAllBytes(GetFullPath(path));
        }

        private string GetFullPath(string path)
        {
            return Path.Combine(rootpath, path);
        }
    }
}
