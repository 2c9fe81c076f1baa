/*
 * Builds the app scene's addon configuration assets in code. Create makes a named ScriptableObject
 * of any type and lets a delegate fill its fields. All returns the configured list, with some
 * entries made by the setup methods of other asset classes.
 */
using System;
using System.Collections.Generic;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Gameplay.Challenges.Addons.Config;
using GameLibrary.OnLine.Analytics.Amplitude.Addons.Config;
using GameLibrary.OnLine.Downloader.Addons.Config;
using GameLibrary.OnLine.Time.Addons.Config;
using GameLibrary.Revenue.Ads.IronSource.Addons.Config;
using GameLibrary.Revenue.IAP.Addons.Config;
using GameLibrary.Gameplay.Tweaks.Addons.Config;
using GameLibrary.Serializers.Dual.Addons.Config;
using GameLibrary.Serializers.FileSystem.Addons.Config;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The addon config assets of the app scene, with the values set in their Inspector.
    public static class AddonAssets
    {
        /// <summary>
        /// _setup may be null; the asset then keeps its default fields and only gets its name.
        /// </summary>
        public static T Create<T>(Action<T> _setup = null) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            // The type name is set first, so a _setup that assigns its own name replaces it, as
            // the garage entries do.
            asset.name = typeof(T).Name;
            _setup?.Invoke(asset);
            return asset;
        }

        /// <summary>
        /// Each call builds a fresh set of assets. Entries from WindowAssets, RewardAssets,
        /// TweaksAsset and StoreAssets are made by those classes, and the rest here.
        /// </summary>
        public static List<AddonConfig> All()
        {
            return new List<AddonConfig>
            {
                Create<BinaryStreamSerializerBackendAddonConfig>(c => c.Chain.AddRange(new[]
                {
                    "GameLibrary.Serializers.Data.Chain.LZ4SerializationLink",
                    "GameLibrary.Serializers.Data.Chain.AESSerializationLink"
                })),
                Create<DualSerializerBackendAddonConfig>(c => c.SerializerA = "BinaryStream"),
                Create<DownloaderBackendAddonConfig>(),
                Create<ChallengesBackendAddonConfig>(),
                Create<TimeManagerBackendAddonConfig>(c => { c.AutoSyncTime = true; c.AutoTickTime = true; c.ServerList = TimeServers.List(); c.OnTimeReceivedEvent.AddListener(TimeServers.Show); }),
                Create<TweaksBackendAddonConfig>(TweaksAsset.Setup),
                WindowAssets.Config(),
                Create<AmplitudeBackendAddonConfig>(c => { c.ApiKey = "ecds2017-player"; c.EnableLog = true; }),
                Create<AmplitudeAnalyticsAddonConfig>(),
                Create<IronSourceBackendAddonConfig>(c => c.AppKey = "ecds2017-player"),
                RewardAssets.Config(),
                Create<IronSourceRevenueAdsAddonConfig>(c => c.InterestitialDelay = 90),
                Create<RevenueInAppBackendAddonConfig>(StoreAssets.Setup),
            };
        }
    }
}
