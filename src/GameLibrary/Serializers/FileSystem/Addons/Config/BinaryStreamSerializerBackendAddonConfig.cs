/*
 * Editor asset for the binary stream backend. It reports BinaryStreamSerializerBackendAddon as its
 * addon type and builds a new one from itself on each CreateAddon call.
 */
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using System;
using UnityEngine;

namespace GameLibrary.Serializers.FileSystem.Addons.Config
{
   [CreateAssetMenu(menuName = "Game Library/Addons/Serializer/File System/Binary Backend")]
	public sealed class BinaryStreamSerializerBackendAddonConfig : SerializerBackendAddonConfig
	{
		public override Type GetAddonType { get { return typeof(BinaryStreamSerializerBackendAddon); } }

		public override Addon CreateAddon()
		{
			return new BinaryStreamSerializerBackendAddon(this);
		}
	}
}
