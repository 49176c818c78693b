/*
 * Is told of a new patch selection through SelectionChanged.
 */
using FlareTic.Core.Model.Graph;

namespace FlareTic.Core
{
    public interface IInspector
    {
        void SelectionChanged(PatchSelection selection);
    }
}
