/*
 * Contract that loads string content for a given path.
 */
namespace FlareTic.Core.Persister
{
    public interface IPersistRepository
    {
        string Load(string path);
    }
}
