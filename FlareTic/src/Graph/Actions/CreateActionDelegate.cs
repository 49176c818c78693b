/*
 * Parameterless factory delegate that produces a new patch action.
 */
namespace FlareTic.Graph.Actions
{
    public delegate IPatchAction CreateActionDelegate();
}
