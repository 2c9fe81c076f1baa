/*
 * Editor asset that builds the IronSource ads addon from itself; its derived AddonName is
 * "IronSource".
 */
using System;

using GameLibrary.Core.Addons;
using GameLibrary.Revenue.Ads.Addons.Config;

using UnityEngine;

namespace GameLibrary.Revenue.Ads.IronSource.Addons.Config
{
    [CreateAssetMenu(menuName = "Game Library/Addons/Revenue/Ads/IronSource/Ads")]
    public sealed class IronSourceRevenueAdsAddonConfig : RevenueAdsAddonConfig
    {
        public override Type GetAddonType => typeof(IronSourceRevenueAdsAddon);

        public override Addon CreateAddon()
        {
            return new IronSourceRevenueAdsAddon(this);
        }
    }
}
