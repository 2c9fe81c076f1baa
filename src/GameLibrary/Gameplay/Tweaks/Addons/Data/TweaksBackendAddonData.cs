/*
 * Empty data class registered as "Tweaks Addon Data", adding nothing to AddonData.
 */
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Addons.Data;

namespace GameLibrary.Gameplay.Tweaks.Addons.Data
{
    [DataClass("Tweaks Addon Data")]
    public sealed class TweaksBackendAddonData : AddonData
    {
    }
}
