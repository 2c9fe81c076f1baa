/*
 * Handles video ads the same way as incentivized ads. RequestFetchVideoAd and RequestShowVideoAd
 * each set a pending flag, then queue a coroutine on GameApp that waits one frame, calls the
 * abstract Impl, and clears the flag.
 */
using System.Collections;

using GameLibrary.Core.App;





namespace GameLibrary.Revenue.Ads.Addons
{
    public abstract partial class RevenueAdsAddon
    {
        private void InitializeImpl_VideoAd(GameApp _theApp)
        {
            m_requestFetchVideoAd = false;
            m_requestShowVideoAd = false;
        }

        private void DeinitializedImpl_VideoAd()
        {
            m_requestFetchVideoAd = false;
            m_requestShowVideoAd = false;
        }



        public void RequestFetchVideoAd(string _token)
        {
            if (m_requestFetchVideoAd)
            {
                return;
            }

            m_requestFetchVideoAd = true;

            StartCoroutine(FetchVideoAd(_token));
        }

        /// <summary>
        /// Returns false while an earlier show is still queued. The flag clears only after
        /// ShowVideoAdImpl returns, so an exception there leaves it set.
        /// </summary>
        public bool RequestShowVideoAd(string _token)
        {
            if (m_requestShowVideoAd)
            {
                return false;
            }

            m_requestShowVideoAd = true;

            StartCoroutine(ShowVideoAd(_token));

            return true;
        }

        private IEnumerator FetchVideoAd(string _token)
        {
            // Waiting one frame keeps the Impl call out of the caller's call stack.
            yield return null;

            FetchVideoAdImpl(_token);

            m_requestFetchVideoAd = false;
        }

        private IEnumerator ShowVideoAd(string _token)
        {
            yield return null;

            ShowVideoAdImpl(_token);

            m_requestShowVideoAd = false;
        }
    }
}
