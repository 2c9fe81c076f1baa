/*
 * Initialises the IronSource SDK with the config's app key and marks itself initialised before its
 * only yield. Deinitialisation does nothing, and its addon data has no fields.
 */
using System.Collections;

using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Revenue.Ads.IronSource.Addons.Config;
using GameLibrary.Revenue.Ads.IronSource.Addons.Data;

namespace GameLibrary.Revenue.Ads.IronSource.Addons
{
    /// The IronSource ad network: starts the SDK's session; the ads addon of the same name shows its ads.
    public sealed class IronSourceBackendAddon : BackendAddon
    {
        public static string ADDON_TOKEN = "IronSource";

        public IronSourceBackendAddon(IronSourceBackendAddonConfig _config) : base(_config)
        {
        }

        protected override string AddonName
        {
            get { return ADDON_TOKEN; }
        }

        public override AddonData CreateAddonData()
        {
            return new IronSourceBackendAddonData();
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            // Needs the global:: prefix because inside this namespace, IronSource names the
            // enclosing namespace segment, not the SDK type.
            global::IronSource.Init(((IronSourceBackendAddonConfig)AddonConfig).AppKey);
            IsInitialized = true;
            yield return null;
        }

        protected override void DeinitializedImpl()
        {
        }
    }
}
