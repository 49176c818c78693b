namespace FlareTic.Core.IO
{
    /// <summary>
    /// Read access to a project's files, by path relative to the root. Paths may use '\'.
    /// </summary>
    public interface IFileSystem
    {
        string RootPath { get; }
        bool Exists(string path);
        string LoadText(string path);
        byte[] LoadBytes(string path);
    }
}
