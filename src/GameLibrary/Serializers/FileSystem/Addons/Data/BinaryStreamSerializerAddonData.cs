/*
 * Empty data class, registered as "Binary Stream Serializer Addon Data" and returned by the binary
 * stream addon's CreateAddonData.
 */
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Serializers.FileSystem.Addons.Data
{
	[DataClass("Binary Stream Serializer Addon Data")]
	public sealed class BinaryStreamSerializerAddonData : SerializerAddonData
	{
	}
}
