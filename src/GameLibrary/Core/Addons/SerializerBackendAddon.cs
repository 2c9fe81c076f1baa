using System;
using System.Collections;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Core.Data.Serialization.Chain;
using GameLibrary.Core.SaveGame.Data;

namespace GameLibrary.Core.Addons
{
    /// A backend addon that registers a serializer; its chain of links comes from its config.
    public abstract class SerializerBackendAddon : BackendAddon
    {
        protected SerializerBackendAddon(SerializerBackendAddonConfig _config) : base(_config)
        {
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            yield return null;
        }

        public override AddonUserData GetAddonUserData()
        {
            return null;
        }

        protected abstract DataSerializerCapa CreateOverrideCapaImpl();

        /// The capabilities the game's saves use with this serializer, with the config's chain of links.
        public DataSerializerCapa CreateOverrideCapa()
        {
            DataSerializerCapa capa = CreateOverrideCapaImpl();
            if (capa != null)
            {
                foreach (string link in ((SerializerBackendAddonConfig)AddonConfig).Chain)
                {
                    capa.Chain.Add((StreamBasedSerializationLink)Activator.CreateInstance(Type.GetType(link)));
                }
            }
            return capa;
        }
    }
}
