/*
 * Backend addon for the binary stream serializer. After base initialization it registers the
 * SerializerReader and SerializerWriter types of the BinaryStream namespace with
 * DataSerializerFactory and marks itself initialized. Deinitialization removes the same two types
 * again. Every request for override capabilities returns a new BinaryStreamDataSerializerCapa,
 * whatever the app state.
 */
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Serializers.FileSystem.Addons.Config;
using GameLibrary.Serializers.FileSystem.Addons.Data;
using GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream;
using System.Collections;
using UnityEngine;

namespace GameLibrary.Serializers.FileSystem.Addons
{
   [DisallowMultipleComponent]
	public sealed class BinaryStreamSerializerBackendAddon : SerializerBackendAddon
	{
		public static string ADDON_TOKEN = "BinaryStream";
		protected override string AddonName { get { return ADDON_TOKEN; } }


      public BinaryStreamSerializerBackendAddon(BinaryStreamSerializerBackendAddonConfig _config) : base(_config)
		{
		}

		public override AddonData CreateAddonData()
		{
			return new BinaryStreamSerializerAddonData();
		}

      /// <summary>
      /// IsInitialized is set only after base initialization and both registrations have run.
      /// </summary>
      protected override IEnumerator InitializeImpl(GameApp _theApp)
		{
         yield return _theApp.StartCoroutine(base.InitializeImpl(_theApp));

         DataSerializerFactory.RegisterReader(typeof(SerializerReader));
         DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));

         IsInitialized = true;
		}

      /// <summary>
      /// Mirrors InitializeImpl by removing exactly the two types it registered.
      /// </summary>
      protected override void DeinitializedImpl()
      {
         DataSerializerFactory.UnRegisterReader(typeof(SerializerReader));
         DataSerializerFactory.UnRegisterWriter(typeof(SerializerWriter));
      }

      protected override DataSerializerCapa CreateOverrideCapaImpl()
      {
         return new BinaryStreamDataSerializerCapa();
      }
   }
}
