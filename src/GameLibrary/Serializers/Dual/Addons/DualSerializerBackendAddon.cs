/*
 * Backend addon that lets one save go through two other serializers. It keeps the names of
 * serializer A and serializer B. It registers the dual reader and writer types with
 * DataSerializerFactory once base initialization is done, and removes them on deinitialization.
 * Its override capabilities bundle the capabilities GameApp holds for each named serializer.
 */
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Serializers.Dual.Addons.Config;
using GameLibrary.Serializers.Dual.Addons.Data;
using GameLibrary.Serializers.Dual.Data.Serialization.Dual;
using System.Collections;
using UnityEngine;

namespace GameLibrary.Serializers.Dual.Addons
{
   [DisallowMultipleComponent]
   public sealed class DualSerializerBackendAddon : SerializerBackendAddon
   {
      /// <summary>
      /// SerializerImpl returns this token as its backend addon token, which ties the dual reader
      /// and writer to this addon.
      /// </summary>
      public static string ADDON_TOKEN = "Dual";
      protected override string AddonName { get { return ADDON_TOKEN; } }
      
      public string SerializerAName;
      public string SerializerBName;

      public DualSerializerBackendAddon(DualSerializerBackendAddonConfig _config)
         : base(_config)
      {
         // The names are copied once, so later edits to the config do not reach this addon.
         SerializerAName = _config.SerializerA;
         SerializerBName = _config.SerializerB;
      }
      
      public override AddonData CreateAddonData()
      {
         return new DualAddonData();
      }
      
      protected override IEnumerator InitializeImpl(GameApp _theApp)
      {
         // The base coroutine must finish before the types are registered and IsInitialized is
         // set.
         yield return _theApp.StartCoroutine(base.InitializeImpl(_theApp));

         DataSerializerFactory.RegisterReader(typeof(SerializerReader));
         DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));

         IsInitialized = true;
      }

      protected override void DeinitializedImpl()
      {
         DataSerializerFactory.UnRegisterReader(typeof(SerializerReader));
         DataSerializerFactory.UnRegisterWriter(typeof(SerializerWriter));
      }

      protected override DataSerializerCapa CreateOverrideCapaImpl()
      {
         if(GameApp.IsInstanceValid)
         {
            var gameApp = GameApp.Instance;
            return new DualDataSerializerCapa
            {
               CapaA = gameApp.GetOverrideCAPA(SerializerAName),
               CapaB = gameApp.GetOverrideCAPA(SerializerBName)
            };
         }

         // Without a valid GameApp no override capabilities are produced.
         return null;
      }
   }
}
