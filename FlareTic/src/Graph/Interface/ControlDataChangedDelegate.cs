/*
 * Event signature for a control node reporting a string message with parameters and a droppable
 * flag.
 */
namespace FlareTic.Graph.Interface
{
    public delegate void ControlDataChangedDelegate(IOSCControlNode sender, string message, bool droppable, params object[] parameters);
}
