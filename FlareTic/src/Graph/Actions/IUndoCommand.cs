/*
 * Command that can reverse its effect through Undo.
 */
namespace FlareTic.Graph.Actions
{
    public interface IUndoCommand : ICommand
    {
        void Undo();
    }
}
