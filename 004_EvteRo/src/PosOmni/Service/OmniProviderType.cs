/*
 * Gives each kind of omni provider a fixed integer value, from 0 through 2.
 */
namespace EvteRo.PosOmni.Service
{
    internal enum OmniProviderType
    {
        Lazada = 0,
        Sendo = 1,
        Haravan = 2,
    }
}
