/*
 * Generic callback signature that takes a script of type T.
 */
namespace FlareTic.Graph.Model
{
    public delegate void ScriptEventDelegate<T>(T script);

}
