/*
 * Abstract base for an ads addon. It turns public fetch, show and hide requests for banner,
 * incentivized, interstitial and video ads into deferred calls to abstract Impl methods that a
 * concrete ad backend supplies. The class is partial; this declaration holds all pending flags,
 * the banner flow, the shared coroutine helper and the lifecycle. InitializeImpl waits for the
 * base addon, then resets each ad kind. DeinitializedImpl tears them down in reverse order before
 * calling the base.
 */
using System.Collections;

using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.SaveGame.Data;
using GameLibrary.Revenue.Ads.Addons.Config;
using GameLibrary.Revenue.Ads.Addons.Interfaces;

using UnityEngine;





namespace GameLibrary.Revenue.Ads.Addons
{
    public abstract partial class RevenueAdsAddon : BackendDependantAddon, IRevenueAdsAddon
    {
        private bool m_requestFetchBannerAd;
        private bool m_requestShowBannerAd;
        private bool m_requestHideBannerAd;

        /// <summary>
        /// Opened by the interstitial wake-up loop and consumed by each accepted interstitial show.
        /// It starts false, so for non-Hacker users no interstitial is allowed before the first
        /// delay elapses; in this class only WakeUpCoroutine sets it to true.
        /// </summary>
        protected bool m_interestitialAllowed;

        private bool m_requestFetchIncentivizedAd;
        private bool m_showIncentivizedAdInProgress;

        private bool m_requestFetchInterstitialAd;
        private bool m_showInterstitialAd;
        /// <summary>
        /// Non-null while the interstitial timer loop runs; it guards against starting a second
        /// loop.
        /// </summary>
        private IEnumerator m_wakeupCoroutine;

        private bool m_requestFetchVideoAd;
        private bool m_requestShowVideoAd;





        protected abstract void FetchBannerAdImpl(BannerPlacement _position, string _token);
        protected abstract void ShowBannerAdImpl(BannerPlacement _position, string _token);
        protected abstract void HideBannerAdImpl(bool _refresh, BannerPlacement _position, string _token);

        protected abstract void FetchIncentivizedAdImpl(string _token);
        protected abstract void ShowIncentivizedAdImpl(string _token);

        protected abstract void FetchInterstitialAdImpl(string _token);
        protected abstract void ShowInterstitialAdImpl(string _token);

        protected abstract void FetchVideoAdImpl(string _token);
        protected abstract void ShowVideoAdImpl(string _token);





        protected RevenueAdsAddon(RevenueAdsAddonConfig _config) : base(_config)
        {
        }





        private void InitializeImpl_BannerAd(GameApp _theApp)
        {
            m_requestFetchBannerAd = false;
            m_requestShowBannerAd = false;
            m_requestHideBannerAd = false;
        }

        private void DeinitializedImpl_BannerAd()
        {
            m_requestFetchBannerAd = false;
            m_requestHideBannerAd = false;
        }





        /// <summary>
        /// Repeat fetches while one is pending are dropped, including ones with a different
        /// placement or token.
        /// </summary>
        public void RequestFetchBannerAd(BannerPlacement _position, string _token)
        {
            if (m_requestFetchBannerAd)
            {
                return;
            }

            m_requestFetchBannerAd = true;

            StartCoroutine(FetchBannerAd(_position, _token));
        }

        public void RequestShowBannerAd(BannerPlacement _position, string _token)
        {
            if (m_requestShowBannerAd)
            {
                return;
            }

            m_requestShowBannerAd = true;

            StartCoroutine(ShowBannerAd(_position, _token));
        }

        public void RequestHideBannerAd(bool _refresh, BannerPlacement _position, string _token)
        {
            if (m_requestHideBannerAd)
            {
                return;
            }

            m_requestHideBannerAd = true;

            StartCoroutine(HideBannerAd(_refresh, _position, _token));
        }

        private IEnumerator FetchBannerAd(BannerPlacement _position, string _token)
        {
            // Waiting one frame makes the Impl call run from GameApp's coroutine runner rather
            // than inside the caller.
            yield return null;

            FetchBannerAdImpl(_position, _token);

            m_requestFetchBannerAd = false;
        }

        private IEnumerator ShowBannerAd(BannerPlacement _position, string _token)
        {
            yield return null;

            ShowBannerAdImpl(_position, _token);

            m_requestShowBannerAd = false;
        }

        private IEnumerator HideBannerAd(bool _refresh, BannerPlacement _position, string _token)
        {
            yield return null;

            HideBannerAdImpl(_refresh, _position, _token);

            m_requestHideBannerAd = false;
        }





        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            // Yielding the base routine makes Unity finish base initialization before any ad kind
            // is set up.
            yield return base.InitializeImpl(_theApp);

            InitializeImpl_BannerAd(_theApp);
            InitializeImpl_IncentivizedAd(_theApp);
            InitializeImpl_InterestitialAd(_theApp);
            InitializeImpl_VideoAd(_theApp);
        }

        /// <summary>
        /// Teardown runs in the reverse order of setup, with the base last.
        /// </summary>
        protected override void DeinitializedImpl()
        {
            DeinitializedImpl_VideoAd();
            DeinitializedImpl_InterestitialAd();
            DeinitializedImpl_IncentivizedAd();
            DeinitializedImpl_BannerAd();

            base.DeinitializedImpl();
        }





        /// <summary>
        /// Every ad coroutine runs on the GameApp singleton. When no instance is valid, nothing is
        /// started and no routine clears the pending flag the caller just set, so later requests of
        /// that kind are dropped.
        /// </summary>
        private void StartCoroutine(IEnumerator _routine)
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                Singleton<GameApp>.Instance.StartCoroutine(_routine);
            }
        }
    }
}
