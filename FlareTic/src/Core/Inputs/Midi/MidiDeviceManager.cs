/*
 * Declares the type only; it has no members, fields or behaviour.
 */
namespace FlareTic.Core.Inputs.Midi
{
    public class MidiDeviceManager
    {
    }
}
