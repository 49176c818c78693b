/*
 * Generic delegate that builds a T from an integer index.
 */
namespace FlareTic.Graph.Interface
{
    public delegate T CreatePinDelegate<T>(int idx);
}
