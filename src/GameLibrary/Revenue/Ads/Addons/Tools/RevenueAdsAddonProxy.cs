/*
 * Scene component that gathers the ad callbacks of every RevenueAdsAddon's config and re-raises
 * them on its own events, so scene scripts can subscribe on one object. Awake looks up the addons
 * from GameApp once and subscribes a forwarding handler to each config event. OnDestroy removes
 * the same handlers in reverse order. Each handler passes its arguments through unchanged. Events
 * from several addons all land on the same proxy event, so the string tag is the only thing that
 * tells them apart.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Revenue.Ads.Addons;
using GameLibrary.Revenue.Ads.Addons.Config;
using GameLibrary.Revenue.Ads.Addons.Interfaces;

using UnityEngine;





namespace GameLibrary.Revenue.Ads.Addons.Tools
{
    /// <summary>
    /// Forwards only while its GameObject is alive, from Awake until OnDestroy.
    /// </summary>
    public sealed class RevenueAdsAddonProxy : MonoBehaviour
    {
        /// <summary>
        /// The forwarded events are readonly and created inline, so listeners are added in code.
        /// Unity does not serialize readonly fields, so these events do not appear in the
        /// Inspector. Boolean events carry a flag and the ad tag; plain events carry only the tag.
        /// </summary>
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnBannerAdInDisplayEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnBannerAdUserClickEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();

        /// <summary>
        /// Incentivized ads are the only kind with a reward event.
        /// </summary>
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnIncentivizedAdIsReadyEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnIncentivizedAdNothing2ShowEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnIncentivizedAdAudioMuteRequestEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnIncentivizedAdInDisplayEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnIncentivizedAdUserClickEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnIncentivizedAdShouldGiveRewardEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();

        /// <summary>
        /// The interstitial and video groups mirror the incentivized one, minus the reward event.
        /// </summary>
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnInterstitialAdIsReadyEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnInterstitialAdNothing2ShowEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnInterstitialAdAudioMuteRequestEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnInterstitialAdInDisplayEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnInterstitialAdUserClickEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();

        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnVideoAdIsReadyEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnVideoAdNothing2ShowEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnVideoAdAudioMuteRequestEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsBooleanEvent OnVideoAdInDisplayEvent = new RevenueAdsAddonConfig.RevenueAdsBooleanEvent();
        public readonly RevenueAdsAddonConfig.RevenueAdsEvent OnVideoAdUserClickEvent = new RevenueAdsAddonConfig.RevenueAdsEvent();





        /// <summary>
        /// Runs once, so addons registered with GameApp after this point are never subscribed.
        /// Without a valid GameApp instance nothing is subscribed at all.
        /// </summary>
        private void Awake()
        {
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            // Only addons derived from RevenueAdsAddon expose the config these events live on. For
            // any other IRevenueAdsAddon the as cast yields null, and that addon is skipped.
            foreach (IRevenueAdsAddon theAddon in Singleton<GameApp>.Instance.GetAddons<IRevenueAdsAddon>())
            {
                RevenueAdsAddon adsAddon = theAddon as RevenueAdsAddon;
                if (adsAddon == null)
                {
                    continue;
                }

                // Hard cast: a config of another type throws InvalidCastException and stops the
                // loop for the remaining addons.
                RevenueAdsAddonConfig theConfig = (RevenueAdsAddonConfig)adsAddon.AddonConfig;

                // With several addons the same handler is added to each config, so a proxy event
                // fires once for each addon that raises it.
                theConfig.OnBannerAdInDisplayEvent.AddListener(OnBannerAdInDisplayEventHandler);
                theConfig.OnBannerAdUserClickEvent.AddListener(OnBannerAdUserClickEventHandler);

                theConfig.OnIncentivizedAdIsReadyEvent.AddListener(OnIncentivizedAdIsReadyEventHandler);
                theConfig.OnIncentivizedAdNothing2ShowEvent.AddListener(OnIncentivizedAdNothing2ShowEventHandler);
                theConfig.OnIncentivizedAdAudioMuteRequestEvent.AddListener(OnIncentivizedAdAudioMuteRequestEventHandler);
                theConfig.OnIncentivizedAdInDisplayEvent.AddListener(OnIncentivizedAdInDisplayEventHandler);
                theConfig.OnIncentivizedAdUserClickEvent.AddListener(OnIncentivizedAdUserClickEventHandler);
                theConfig.OnIncentivizedAdShouldGiveRewardEvent.AddListener(OnIncentivizedAdShouldGiveRewardEventHandler);

                theConfig.OnInterstitialAdIsReadyEvent.AddListener(OnInterstitialAdIsReadyEventHandler);
                theConfig.OnInterstitialAdNothing2ShowEvent.AddListener(OnInterstitialAdNothing2ShowEventHandler);
                theConfig.OnInterstitialAdAudioMuteRequestEvent.AddListener(OnInterstitialAdAudioMuteRequestEventHandler);
                theConfig.OnInterstitialAdInDisplayEvent.AddListener(OnInterstitialAdInDisplayEventHandler);
                theConfig.OnInterstitialAdUserClickEvent.AddListener(OnInterstitialAdUserClickEventHandler);

                theConfig.OnVideoAdIsReadyEvent.AddListener(OnVideoAdIsReadyEventHandler);
                theConfig.OnVideoAdNothing2ShowEvent.AddListener(OnVideoAdNothing2ShowEventHandler);
                theConfig.OnVideoAdAudioMuteRequestEvent.AddListener(OnVideoAdAudioMuteRequestEventHandler);
                theConfig.OnVideoAdInDisplayEvent.AddListener(OnVideoAdInDisplayEventHandler);
                theConfig.OnVideoAdUserClickEvent.AddListener(OnVideoAdUserClickEventHandler);
            }
        }

        /// <summary>
        /// Must remove exactly the handlers Awake added; otherwise the config events keep
        /// references to this destroyed component and keep invoking its handlers.
        /// </summary>
        private void OnDestroy()
        {
            // If GameApp is already gone at destroy time, the listeners are left in place.
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            // The addon list is fetched again here, so an addon added or removed since Awake
            // changes which configs are visited.
            foreach (IRevenueAdsAddon theAddon in Singleton<GameApp>.Instance.GetAddons<IRevenueAdsAddon>())
            {
                RevenueAdsAddon adsAddon = theAddon as RevenueAdsAddon;
                if (adsAddon == null)
                {
                    continue;
                }

                RevenueAdsAddonConfig theConfig = (RevenueAdsAddonConfig)adsAddon.AddonConfig;

                // Each method group here matches the one added in Awake, which is what lets
                // RemoveListener find it.
                theConfig.OnVideoAdUserClickEvent.RemoveListener(OnVideoAdUserClickEventHandler);
                theConfig.OnVideoAdInDisplayEvent.RemoveListener(OnVideoAdInDisplayEventHandler);
                theConfig.OnVideoAdAudioMuteRequestEvent.RemoveListener(OnVideoAdAudioMuteRequestEventHandler);
                theConfig.OnVideoAdNothing2ShowEvent.RemoveListener(OnVideoAdNothing2ShowEventHandler);
                theConfig.OnVideoAdIsReadyEvent.RemoveListener(OnVideoAdIsReadyEventHandler);

                theConfig.OnInterstitialAdUserClickEvent.RemoveListener(OnInterstitialAdUserClickEventHandler);
                theConfig.OnInterstitialAdInDisplayEvent.RemoveListener(OnInterstitialAdInDisplayEventHandler);
                theConfig.OnInterstitialAdAudioMuteRequestEvent.RemoveListener(OnInterstitialAdAudioMuteRequestEventHandler);
                theConfig.OnInterstitialAdNothing2ShowEvent.RemoveListener(OnInterstitialAdNothing2ShowEventHandler);
                theConfig.OnInterstitialAdIsReadyEvent.RemoveListener(OnInterstitialAdIsReadyEventHandler);

                theConfig.OnIncentivizedAdShouldGiveRewardEvent.RemoveListener(OnIncentivizedAdShouldGiveRewardEventHandler);
                theConfig.OnIncentivizedAdUserClickEvent.RemoveListener(OnIncentivizedAdUserClickEventHandler);
                theConfig.OnIncentivizedAdInDisplayEvent.RemoveListener(OnIncentivizedAdInDisplayEventHandler);
                theConfig.OnIncentivizedAdAudioMuteRequestEvent.RemoveListener(OnIncentivizedAdAudioMuteRequestEventHandler);
                theConfig.OnIncentivizedAdNothing2ShowEvent.RemoveListener(OnIncentivizedAdNothing2ShowEventHandler);
                theConfig.OnIncentivizedAdIsReadyEvent.RemoveListener(OnIncentivizedAdIsReadyEventHandler);

                theConfig.OnBannerAdUserClickEvent.RemoveListener(OnBannerAdUserClickEventHandler);
                theConfig.OnBannerAdInDisplayEvent.RemoveListener(OnBannerAdInDisplayEventHandler);
            }
        }



        /// <summary>
        /// Banner handlers forward the display state or a click with the ad tag; banners have no
        /// ready, nothing-to-show or mute events here.
        /// </summary>
        private void OnBannerAdInDisplayEventHandler(bool _inDisplay, string _adTag)
        {
            OnBannerAdInDisplayEvent.Invoke(_inDisplay, _adTag);
        }

        /// <summary>
        /// Click handlers have no flag; only the tag reaches listeners.
        /// </summary>
        private void OnBannerAdUserClickEventHandler(string _adTag)
        {
            OnBannerAdUserClickEvent.Invoke(_adTag);
        }



        /// <summary>
        /// _adIsReady is passed on as received, so a false value reaches listeners too.
        /// </summary>
        private void OnIncentivizedAdIsReadyEventHandler(bool _adIsReady, string _adTag)
        {
            OnIncentivizedAdIsReadyEvent.Invoke(_adIsReady, _adTag);
        }

        private void OnIncentivizedAdNothing2ShowEventHandler(string _adTag)
        {
            OnIncentivizedAdNothing2ShowEvent.Invoke(_adTag);
        }

        /// <summary>
        /// _shouldMute is forwarded as is; the proxy does not touch audio itself.
        /// </summary>
        private void OnIncentivizedAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
        {
            OnIncentivizedAdAudioMuteRequestEvent.Invoke(_shouldMute, _adTag);
        }

        private void OnIncentivizedAdInDisplayEventHandler(bool _inDisplay, string _adTag)
        {
            OnIncentivizedAdInDisplayEvent.Invoke(_inDisplay, _adTag);
        }

        private void OnIncentivizedAdUserClickEventHandler(string _adTag)
        {
            OnIncentivizedAdUserClickEvent.Invoke(_adTag);
        }

        /// <summary>
        /// The reward decision comes from the config event. The proxy neither checks nor grants
        /// anything; it only passes _giveReward and the tag on.
        /// </summary>
        private void OnIncentivizedAdShouldGiveRewardEventHandler(bool _giveReward, string _adTag)
        {
            OnIncentivizedAdShouldGiveRewardEvent.Invoke(_giveReward, _adTag);
        }



        /// <summary>
        /// Each handler invokes synchronously, so proxy listeners run inside the config event's
        /// Invoke call.
        /// </summary>
        private void OnInterstitialAdIsReadyEventHandler(bool _adIsReady, string _adTag)
        {
            OnInterstitialAdIsReadyEvent.Invoke(_adIsReady, _adTag);
        }

        /// <summary>
        /// Nothing2Show events pass only the tag, so a listener cannot tell which addon raised one
        /// except by that tag.
        /// </summary>
        private void OnInterstitialAdNothing2ShowEventHandler(string _adTag)
        {
            OnInterstitialAdNothing2ShowEvent.Invoke(_adTag);
        }

        private void OnInterstitialAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
        {
            OnInterstitialAdAudioMuteRequestEvent.Invoke(_shouldMute, _adTag);
        }

        private void OnInterstitialAdInDisplayEventHandler(bool _inDisplay, string _adTag)
        {
            OnInterstitialAdInDisplayEvent.Invoke(_inDisplay, _adTag);
        }

        private void OnInterstitialAdUserClickEventHandler(string _adTag)
        {
            OnInterstitialAdUserClickEvent.Invoke(_adTag);
        }



        /// <summary>
        /// Video handlers follow the same one-to-one forwarding as the interstitial ones.
        /// </summary>
        private void OnVideoAdIsReadyEventHandler(bool _adIsReady, string _adTag)
        {
            OnVideoAdIsReadyEvent.Invoke(_adIsReady, _adTag);
        }

        private void OnVideoAdNothing2ShowEventHandler(string _adTag)
        {
            OnVideoAdNothing2ShowEvent.Invoke(_adTag);
        }

        private void OnVideoAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
        {
            OnVideoAdAudioMuteRequestEvent.Invoke(_shouldMute, _adTag);
        }

        private void OnVideoAdInDisplayEventHandler(bool _inDisplay, string _adTag)
        {
            OnVideoAdInDisplayEvent.Invoke(_inDisplay, _adTag);
        }

        /// <summary>
        /// Last handler. Awake and OnDestroy must be updated together whenever a forwarded event is
        /// added or removed here.
        /// </summary>
        private void OnVideoAdUserClickEventHandler(string _adTag)
        {
            OnVideoAdUserClickEvent.Invoke(_adTag);
        }
    }
}
