/*
 * Extends BuyProductButton to show the product's QuantityDisplay in a header label and to check
 * the wallet before hard-currency purchases. The current user's wallet is cached on enable and
 * cleared on disable. Products that are not bought with real money and are hard-currency currency
 * items only proceed to the base click handler when the wallet holds at least their price in
 * "Hard". All other products proceed to the base handler directly.
 */
using UnityEngine;
using TMPro;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Revenue.IAP.UI.Windows.Components;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.SaveGame.Data;


namespace DRATAVIO.ECDS2017.UI.Windows.Components {
    public class ECDS2017BuyProductButton : BuyProductButton {
        public TMP_Text HeaderAmountLabel;
        private ECDS2017Wallet m_theWallet;

        protected override void OnEnable() {
            base.OnEnable();
            if(Singleton<GameApp>.IsInstanceValid) {
                // The wallet is cast to ECDS2017Wallet, so the current user's wallet must be of
                // that type.
                this.m_theWallet = (ECDS2017Wallet)Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.Wallet;
            }
        } // OnEnable

        protected override void OnDisable() {
            if(Singleton<GameApp>.IsInstanceValid) {
                this.m_theWallet = null;
            }
            base.OnDisable();
        }

        public override void UpdateLabel() {
            base.UpdateLabel();
            if(this.HeaderAmountLabel != null) {
                this.HeaderAmountLabel.text = this.Product.QuantityDisplay;
            }
        }

        protected override void OnClickHandler() {
            if (!this.Product.PurchaseWithRealMoney &&
                this.Product is TweakableCurrencyWithHardCurrencyInAppPurchaseItem) {
                TweakableCurrencyWithHardCurrencyInAppPurchaseItem _product = (TweakableCurrencyWithHardCurrencyInAppPurchaseItem)this.Product;
                if (this.m_theWallet.HasOfCurrencyAtLeast("Hard", _product.Price, true)) {
                    base.OnClickHandler();
                }
            } else {
                base.OnClickHandler();
            }
        }
    }
}
