/*
 * Answers whether it handles a system name, and returns a string for one.
 */
namespace FlareTic.API.Listers
{
    public interface ICustomNodeCollector
    {
        bool CanCollect(string systemname);
        string Collect(string systemname);
    }
}
