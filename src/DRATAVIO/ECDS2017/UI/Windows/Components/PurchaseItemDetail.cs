using GameLibrary.Revenue.IAP.Addons.Data;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    /// A store item as the purchase popups show it: its title, what it gives and, when asked, its price.
    public class PurchaseItemDetail : MonoBehaviour
    {
        public TMP_Text TitleLabel;
        public TMP_Text QuantityLabel;
        public TMP_Text PriceLabel;

        public void SetInAppPurchaseItem(InAppPurchaseItem _item, bool _showPrice)
        {
            TitleLabel.text = _item.Title;
            QuantityLabel.text = _item.QuantityDisplay;
            PriceLabel.text = _item.PriceDisplay;
            PriceLabel.gameObject.SetActive(_showPrice);
        }
    }
}
