/*
 * Limits interstitial shows with a realtime timer. New-game and successful load events start a
 * looping wake-up routine on GameApp, but only for users whose Hacker value is false and who have
 * no past purchases. The loop re-opens m_interestitialAllowed every InterestitialDelay seconds,
 * and each accepted show closes it again; users with the Hacker value set bypass this check. Fetch
 * and show otherwise follow the pending-flag pattern: accept once, run the Impl call one frame
 * later, then clear the flag.
 */
using System.Collections;

using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Revenue.Ads.Addons.Config;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.SaveGame.Data;

using UnityEngine;





namespace GameLibrary.Revenue.Ads.Addons
{
    public abstract partial class RevenueAdsAddon
    {
        private void InitializeImpl_InterestitialAd(GameApp _theApp)
        {
            m_requestFetchInterstitialAd = false;
            m_showInterstitialAd = false;

            _theApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
            _theApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
        }

        private void DeinitializedImpl_InterestitialAd()
        {
            // Without a valid GameApp the listeners and the wake-up routine cannot be reached, so
            // the flags and m_wakeupCoroutine are left as they are.
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            GameApp theApp = Singleton<GameApp>.Instance;
            theApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
            theApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);

            if (m_wakeupCoroutine != null)
            {
                theApp.StopCoroutine(m_wakeupCoroutine);
            }

            m_requestFetchInterstitialAd = false;
            m_showInterstitialAd = false;
            m_wakeupCoroutine = null;
        }



        public void RequestFetchInterstitialAd(string _token)
        {
            if (m_requestFetchInterstitialAd)
            {
                return;
            }

            m_requestFetchInterstitialAd = true;

            StartCoroutine(FetchInterstitialAd(_token));
        }

        public bool RequestShowInterstitialAd(string _token)
        {
            if (!Singleton<GameApp>.IsInstanceValid || m_showInterstitialAd)
            {
                return false;
            }

            GameApp theApp = Singleton<GameApp>.Instance;
            // Users whose Hacker value is true skip the timer entirely. For the others, one show
            // uses up the allowance. Example with a delay of 60: allowed at 60 s, shown at 75 s,
            // allowed again at 120 s. The loop ticks on its own schedule rather than counting from
            // the last show, and unused openings do not add up.
            if (!theApp.UserMgr.GetCurrentUser.Hacker.StoredValue)
            {
                if (!m_interestitialAllowed)
                {
                    return false;
                }

                m_interestitialAllowed = false;
            }

            m_showInterstitialAd = true;

            StartCoroutine(ShowInterstitialAd(_token));

            return true;
        }

        private IEnumerator WakeUpCoroutine()
        {
            uint delay = ((RevenueAdsAddonConfig)AddonConfig).InterestitialDelay;

            while (true)
            {
                // The wait uses realtime, so slowing or pausing Time.timeScale does not stall the
                // timer.
                yield return new WaitForSecondsRealtime(delay);

                m_interestitialAllowed = true;
            }
        }

        private IEnumerator FetchInterstitialAd(string _token)
        {
            yield return null;

            FetchInterstitialAdImpl(_token);

            m_requestFetchInterstitialAd = false;
        }

        private IEnumerator ShowInterstitialAd(string _token)
        {
            yield return null;

            ShowInterstitialAdImpl(_token);

            m_showInterstitialAd = false;
        }



        private void OnGameNewEventHandler()
        {
            // A non-null m_wakeupCoroutine means a loop is already running; a second loop would
            // re-open the allowance on its own schedule and shorten the effective interval.
            if (!Singleton<GameApp>.IsInstanceValid || m_wakeupCoroutine != null)
            {
                return;
            }

            GameApp theApp = Singleton<GameApp>.Instance;
            var userData = theApp.UserMgr.GetCurrentUser;
            if (userData.Hacker.StoredValue)
            {
                return;
            }

            // Missing IAP data counts as no purchases, so the timer still starts.
            var iapData = userData.GetAddonData(RevenueInAppBackendAddon.ADDON_TOKEN) as RevenueInAppAddonUserData;
            if (iapData != null && iapData.HasPastPurchases)
            {
                return;
            }

            m_wakeupCoroutine = WakeUpCoroutine();
            theApp.StartCoroutine(m_wakeupCoroutine);
        }

        private void OnGameLoadedEventHandler(bool _success)
        {
            if (_success)
            {
                OnGameNewEventHandler();
            }
        }
    }
}
