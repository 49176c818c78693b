/*
 * Exposes the configured data path as a read-only value.
 */
using FlareTic.Core.Model.Settings;

namespace FlareTic.Core
{
    public interface IFlareConfiguration
    {
        string DataPath { get; }
    }
}
