/*
 * Empty base for serializer addons' data, adding nothing to AddonData.
 */
namespace GameLibrary.Core.Addons.Data
{
    public abstract class SerializerAddonData : AddonData
    {
    }
}
