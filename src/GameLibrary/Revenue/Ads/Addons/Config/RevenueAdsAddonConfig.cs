/*
 * Base config for ad network addons, holding the events an ads addon raises and the interstitial
 * delay. It derives the addon's name from its type name. Each event passes the ad token, and the
 * boolean ones also pass a flag first.
 */
using System;

using GameLibrary.Core.Addons.Config;

using UnityEngine.Events;

namespace GameLibrary.Revenue.Ads.Addons.Config
{
    /// The config of an ads addon: the events its ads raise, and the seconds between interstitials. Its name is the
    /// type name less "RevenueAdsAddonConfig", the name of the ad network's backend addon it depends on.
    public abstract class RevenueAdsAddonConfig : AddonConfig
    {
        /// <summary>
        /// Raised with a flag and the ad token; the IronSource addon passes the load result for
        /// is-ready and true or false for in-display and audio mute.
        /// </summary>
        [Serializable]
        public class RevenueAdsBooleanEvent : UnityEvent<bool, string> { }

        /// <summary>
        /// Raised with only the ad token.
        /// </summary>
        [Serializable]
        public class RevenueAdsEvent : UnityEvent<string> { }



        /// <summary>
        /// A uint, so it cannot be set below zero.
        /// </summary>
        public uint InterestitialDelay;

        public RevenueAdsBooleanEvent OnBannerAdInDisplayEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnBannerAdUserClickEvent = new RevenueAdsEvent();

        /// <summary>
        /// In the IronSource addon, should-give-reward is raised with true on the SDK's rewarded
        /// event, and audio mute true comes before in-display true.
        /// </summary>
        public RevenueAdsBooleanEvent OnIncentivizedAdIsReadyEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnIncentivizedAdNothing2ShowEvent = new RevenueAdsEvent();
        public RevenueAdsBooleanEvent OnIncentivizedAdAudioMuteRequestEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsBooleanEvent OnIncentivizedAdInDisplayEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnIncentivizedAdUserClickEvent = new RevenueAdsEvent();
        public RevenueAdsBooleanEvent OnIncentivizedAdShouldGiveRewardEvent = new RevenueAdsBooleanEvent();

        public RevenueAdsBooleanEvent OnInterstitialAdIsReadyEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnInterstitialAdNothing2ShowEvent = new RevenueAdsEvent();
        public RevenueAdsBooleanEvent OnInterstitialAdAudioMuteRequestEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsBooleanEvent OnInterstitialAdInDisplayEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnInterstitialAdUserClickEvent = new RevenueAdsEvent();

        public RevenueAdsBooleanEvent OnVideoAdIsReadyEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnVideoAdNothing2ShowEvent = new RevenueAdsEvent();
        public RevenueAdsBooleanEvent OnVideoAdAudioMuteRequestEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsBooleanEvent OnVideoAdInDisplayEvent = new RevenueAdsBooleanEvent();
        public RevenueAdsEvent OnVideoAdUserClickEvent = new RevenueAdsEvent();



        public override string AddonName
        {
            // Example: IronSourceRevenueAdsAddonConfig gives "IronSource". Every occurrence of the
            // text is removed, and a type name without it stays unchanged.
            get { return GetType().Name.Replace("RevenueAdsAddonConfig", string.Empty); }
        }

        /// After the backend addons, whose state it copies at initialisation.
        public override int Ring
        {
            get { return 1; }
        }
    }
}
