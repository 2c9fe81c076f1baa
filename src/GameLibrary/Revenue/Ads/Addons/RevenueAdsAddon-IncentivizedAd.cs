/*
 * Requests incentivized-ad fetches and shows and runs each one a frame later on the GameApp
 * coroutine runner through the abstract Impl methods. Each request kind has a pending flag. The
 * flag is set when a request is accepted, blocks duplicates until the deferred call finishes, and
 * is cleared by both initialize and deinitialize.
 */
using System.Collections;

using GameLibrary.Core.App;

using UnityEngine;





namespace GameLibrary.Revenue.Ads.Addons
{
    public abstract partial class RevenueAdsAddon
    {
        private void InitializeImpl_IncentivizedAd(GameApp _theApp)
        {
            m_requestFetchIncentivizedAd = false;
            m_showIncentivizedAdInProgress = false;
        }

        private void DeinitializedImpl_IncentivizedAd()
        {
            m_requestFetchIncentivizedAd = false;
            m_showIncentivizedAdInProgress = false;
        }



        /// <summary>
        /// A second fetch while one is pending is dropped without notice.
        /// </summary>
        public void RequestFetchIncentivizedAd(string _token)
        {
            if (m_requestFetchIncentivizedAd)
            {
                return;
            }

            m_requestFetchIncentivizedAd = true;

            StartCoroutine(FetchIncentivizedAd(_token));
        }

        /// <summary>
        /// Returns false when a show is already pending, and true once the show routine is queued.
        /// </summary>
        public bool RequestShowIncentivizedAd(string _token)
        {
            if (m_showIncentivizedAdInProgress)
            {
                return false;
            }

            m_showIncentivizedAdInProgress = true;

            StartCoroutine(ShowIncentivizedAd(_token));

            return true;
        }

        private IEnumerator FetchIncentivizedAd(string _token)
        {
            yield return null;

            FetchIncentivizedAdImpl(_token);

            m_requestFetchIncentivizedAd = false;
        }

        private IEnumerator ShowIncentivizedAd(string _token)
        {
            yield return null;

            ShowIncentivizedAdImpl(_token);

            m_showIncentivizedAdInProgress = false;
        }
    }
}
