using DRATAVIO.ECDS2017.Gameplay.Revenue;
using GameLibrary.Revenue.IAP.Addons.Data;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    /// A store item with its buy button (on the same object, before this one): buys the item, then tells who listens
    /// that it was clicked. A video item is shown for the given rewarded-video placement.
    public class PurchaseInAppWithButton : PurchaseItemDetail
    {
        public ECDS2017BuyProductButton BuyButton;

        public UnityEvent OnClickEvent = new UnityEvent();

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
        }

        private void OnClickHandler()
        {
            OnClickEvent.Invoke();
        }
    }
}
