/*
 * Empty addon data created by the IronSource backend addon.
 */
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Revenue.Ads.IronSource.Addons.Data
{
    [DataClass("IronSource Backend Addon Data", 0, 0)]
    public sealed class IronSourceBackendAddonData : AddonData
    {
    }
}
