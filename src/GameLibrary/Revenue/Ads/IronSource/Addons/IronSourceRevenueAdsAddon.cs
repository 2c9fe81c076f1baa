/*
 * Maps each fetch and show request of the ads addon base onto the IronSource SDK, by ad kind and
 * token. Load results become is-ready events. Show callbacks drive the in-display, audio mute and
 * reward events, and a failed show raises the nothing-to-show event. Incentivized, interstitial
 * and video showing share one helper that differs only in the events passed.
 */
using GameLibrary.Revenue.Ads.Addons;
using GameLibrary.Revenue.Ads.Addons.Config;
using GameLibrary.Revenue.Ads.Addons.Interfaces;
using GameLibrary.Revenue.Ads.IronSource.Addons.Config;

using Sdk = global::IronSource;

namespace GameLibrary.Revenue.Ads.IronSource.Addons
{
    /// The ads of the IronSource network: loads and shows them through the SDK and raises the config's events.
    public sealed class IronSourceRevenueAdsAddon : RevenueAdsAddon
    {
        public IronSourceRevenueAdsAddon(IronSourceRevenueAdsAddonConfig _config) : base(_config)
        {
        }

        private RevenueAdsAddonConfig Config
        {
            get { return (RevenueAdsAddonConfig)AddonConfig; }
        }

        #region Banner

        /// <summary>
        /// The placement is ignored; only the token reaches the SDK.
        /// </summary>
        protected override void FetchBannerAdImpl(BannerPlacement _position, string _token)
        {
            Sdk.Load(IronSourceAdKind.Banner, _token);
        }

        protected override void ShowBannerAdImpl(BannerPlacement _position, string _token)
        {
            // Raises in-display true for any event the SDK calls back with.
            Sdk.Show(IronSourceAdKind.Banner, _token, _event => Config.OnBannerAdInDisplayEvent.Invoke(true, _token));
        }

        protected override void HideBannerAdImpl(bool _refresh, BannerPlacement _position, string _token)
        {
            Sdk.HideBanner(_token);
            // In-display false is raised right after HideBanner, without waiting for an SDK
            // callback.
            Config.OnBannerAdInDisplayEvent.Invoke(false, _token);

            // With a refresh, a new banner is loaded at once for the next show.
            if (_refresh)
            {
                Sdk.Load(IronSourceAdKind.Banner, _token);
            }
        }

        #endregion

        #region Incentivized, Interstitial and Video

        protected override void FetchIncentivizedAdImpl(string _token)
        {
            // Load's boolean result is passed on as the ready flag.
            Config.OnIncentivizedAdIsReadyEvent.Invoke(Sdk.Load(IronSourceAdKind.RewardedVideo, _token), _token);
        }

        protected override void ShowIncentivizedAdImpl(string _token)
        {
            Show(IronSourceAdKind.RewardedVideo, _token, Config.OnIncentivizedAdNothing2ShowEvent, Config.OnIncentivizedAdAudioMuteRequestEvent,
                Config.OnIncentivizedAdInDisplayEvent, Config.OnIncentivizedAdShouldGiveRewardEvent);
        }

        protected override void FetchInterstitialAdImpl(string _token)
        {
            Config.OnInterstitialAdIsReadyEvent.Invoke(Sdk.Load(IronSourceAdKind.Interstitial, _token), _token);
        }

        protected override void ShowInterstitialAdImpl(string _token)
        {
            // No reward event is passed for interstitial or video ads.
            Show(IronSourceAdKind.Interstitial, _token, Config.OnInterstitialAdNothing2ShowEvent, Config.OnInterstitialAdAudioMuteRequestEvent,
                Config.OnInterstitialAdInDisplayEvent, null);
        }

        protected override void FetchVideoAdImpl(string _token)
        {
            Config.OnVideoAdIsReadyEvent.Invoke(Sdk.Load(IronSourceAdKind.Video, _token), _token);
        }

        protected override void ShowVideoAdImpl(string _token)
        {
            Show(IronSourceAdKind.Video, _token, Config.OnVideoAdNothing2ShowEvent, Config.OnVideoAdAudioMuteRequestEvent,
                Config.OnVideoAdInDisplayEvent, null);
        }

        /// Sound off while the ad is in display; a rewarded video watched to the end gives its reward.
        private static void Show(IronSourceAdKind _kind, string _token, RevenueAdsAddonConfig.RevenueAdsEvent _nothing2Show,
            RevenueAdsAddonConfig.RevenueAdsBooleanEvent _audioMute, RevenueAdsAddonConfig.RevenueAdsBooleanEvent _inDisplay,
            RevenueAdsAddonConfig.RevenueAdsBooleanEvent _giveReward)
        {
            // The callback can run once for each SDK event. Its result says whether the SDK could
            // show the ad.
            bool shown = Sdk.Show(_kind, _token, _event =>
            {
                // The rewarded event gives the reward and returns, leaving display and sound as
                // they are.
                if (_event == IronSourceAdEvent.Rewarded)
                {
                    _giveReward.Invoke(true, _token);
                    return;
                }
                // Opened mutes before raising in-display true. Any other event raises in-display
                // false and then unmutes, so sound is off for the whole display.
                bool opened = _event == IronSourceAdEvent.Opened;
                if (opened)
                {
                    _audioMute.Invoke(true, _token);
                }
                _inDisplay.Invoke(opened, _token);
                if (!opened)
                {
                    _audioMute.Invoke(false, _token);
                }
            });

            // A refused show raises nothing-to-show instead of any display event.
            if (!shown)
            {
                _nothing2Show.Invoke(_token);
            }
        }

        #endregion
    }
}
