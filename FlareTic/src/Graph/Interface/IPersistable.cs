/*
 * Object that can load from string content and save with string content.
 */
namespace FlareTic.Graph.Interface
{
    public interface IPersistable
    {
        void Load(string content);
        void Save(string content);
    }
}
