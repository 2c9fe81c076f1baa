/*
 * Editor asset holding the IronSource app key; it builds the backend addon from itself.
 */
using System;

using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;

using UnityEngine;

namespace GameLibrary.Revenue.Ads.IronSource.Addons.Config
{
    [CreateAssetMenu(menuName = "Game Library/Addons/Revenue/Ads/IronSource/Backend")]
    public sealed class IronSourceBackendAddonConfig : BackendAddonConfig
    {
        /// <summary>
        /// Handed to the SDK's Init when the backend addon initialises.
        /// </summary>
        public string AppKey;

        public override Type GetAddonType => typeof(IronSourceBackendAddon);

        public override Addon CreateAddon()
        {
            return new IronSourceBackendAddon(this);
        }
    }
}
