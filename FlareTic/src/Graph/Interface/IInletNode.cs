/*
 * Lets an inlet node receive a sub pin factory: the non-generic form takes the root patch factory,
 * and the generic form takes any pin factory type.
 */
using FlareTic.Graph.Model;

namespace FlareTic.Graph.Interface
{
    public interface IInletNode
    {
        void SetSubPinFactory(IRootPatchPinFactory pinfactory);
    }

    public interface IInletNode<T> where T : API.IPinFactory
    {
        void SetSubPinFactory(T pinfactory);
    }
}
