/*
 * Empty addon data class, registered as "Dual Addon Data" and returned by the dual backend addon.
 */
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Serializers.Dual.Addons.Data
{
   [DataClass("Dual Addon Data")]
   public sealed class DualAddonData : SerializerAddonData
   {
   }
}
