/*
 * Declares the type only, with no members, state or behaviour.
 */
namespace FlareTic.Common.DataChannels
{
    public class DataChannelManager
    {
    }
}
