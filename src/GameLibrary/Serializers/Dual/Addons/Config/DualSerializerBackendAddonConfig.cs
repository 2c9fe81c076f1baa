/*
 * Editor asset that names the two serializers the dual backend combines, reports ring 1, and
 * builds a DualSerializerBackendAddon from itself. The addon copies SerializerA and SerializerB
 * when it is constructed.
 */
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using System;
using UnityEngine;

namespace GameLibrary.Serializers.Dual.Addons.Config
{
   [CreateAssetMenu(menuName = "Game Library/Addons/Serializer/Dual/Backend")]
   public sealed class DualSerializerBackendAddonConfig : SerializerBackendAddonConfig
   {
      public override Type GetAddonType { get { return typeof(DualSerializerBackendAddon); } }

      public override int Ring { get { return 1; } }

      public string SerializerA;
      public string SerializerB;

      public override Addon CreateAddon()
      {
         return new DualSerializerBackendAddon(this);
      }
   }
}
