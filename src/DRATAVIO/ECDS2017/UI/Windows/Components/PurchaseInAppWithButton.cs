using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using GameLibrary.Revenue.IAP.Addons.Data;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    /// A store item with its buy button (on the same object, before this one): buys the item, then tells who listens
    /// that it was clicked. A video item is shown for the given rewarded-video placement. The analytics components of
    /// the item fire for their kind of item before it is bought (FireAnalytics, wired on the item's button): a
    /// real-money purchase started, a video at its placement.
    public class PurchaseInAppWithButton : PurchaseItemDetail
    {
        public ECDS2017BuyProductButton BuyButton;

        public UnityEvent OnClickEvent = new UnityEvent();

        private RevenueStartedFireAnalytics m_revenueStarted;
        private WatchVideoFireAnalytics m_watchVideo;

        private void OnEnable()
        {
            BuyButton.GetComponent<Button>().onClick.AddListener(OnClickHandler);
        }

        private void OnDisable()
        {
            BuyButton.GetComponent<Button>().onClick.RemoveListener(OnClickHandler);
        }

        public void SetInAppPurchaseItem(InAppPurchaseItem _item, bool _showPrice, string _incentivizedVideoPlacement)
        {
            TweakableVideo2CurrencyInAppPurchaseItem video = _item as TweakableVideo2CurrencyInAppPurchaseItem;
            if (video != null && !string.IsNullOrEmpty(_incentivizedVideoPlacement))
            {
                video.VideoToken = _incentivizedVideoPlacement;
            }

            SetInAppPurchaseItem(_item, _showPrice);
            BuyButton.Product = _item;
            BuyButton.UpdateLabel();

            m_revenueStarted = _item.PurchaseWithRealMoney ? GetComponent<RevenueStartedFireAnalytics>() : null;
            m_watchVideo = video != null ? GetComponent<WatchVideoFireAnalytics>() : null;
            if (m_watchVideo != null)
            {
                m_watchVideo.Location = video.VideoToken;
            }
        }

        public void FireAnalytics()
        {
            if (m_revenueStarted != null)
            {
                m_revenueStarted.OnClick();
            }
            if (m_watchVideo != null)
            {
                m_watchVideo.OnClick();
            }
        }

        private void OnClickHandler()
        {
            OnClickEvent.Invoke();
        }
    }
}
