/*
 * Shows a product's display price on an optional label and, when clicked, asks the in-app purchase
 * addon to buy that product. The click wiring and the addon lookup come from PurchaseButton, so a
 * click does nothing while no addon is held.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.Addons.Data;
using TMPro;
using UnityEngine;

namespace GameLibrary.Revenue.IAP.UI.Windows.Components
{
   public class BuyProductButton : PurchaseButton
   {
      public InAppPurchaseItem Product;
      public TMP_Text AmountLabel;

      protected override void Awake()
      {
         // The base Awake runs first so the Button is cached before anything else happens.
         base.Awake();

         UpdateLabel();
      }

      public virtual void UpdateLabel()
      {
         // Product must be assigned whenever a label is set, because its price is read without a
         // null check.
         if(AmountLabel != null)
            AmountLabel.text = Product.PriceDisplay;
      }

      protected override void OnClickHandler()
      {
         if (m_theAddon != null)
         {
            m_theAddon.BuyProductID(Product);
         }
      }
   }
}
