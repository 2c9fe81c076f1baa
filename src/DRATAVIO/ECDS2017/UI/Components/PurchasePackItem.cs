/*
 * Hides the placeholder purchase object and asks the real buy button to refresh its label.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Components {
	public class PurchasePackItem : MonoBehaviour {
		public GameObject PurchaseButton;
		public GameLibrary.Revenue.IAP.UI.Windows.Components.BuyProductButton RealButton;

		public void HidePurchaseButton() {
			this.PurchaseButton.SetActive(false);
			this.RealButton.UpdateLabel();
		}
    }
}
