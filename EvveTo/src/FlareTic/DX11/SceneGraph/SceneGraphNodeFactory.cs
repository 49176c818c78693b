/*
 * Declares SceneGraphNodeFactory, a class with no members or behaviour.
 */
namespace FlareTic.DX11.SceneGraph
{
    public class SceneGraphNodeFactory
    {
    }
}
