/*
 * Asks the in-app backend addon to restore earlier purchases when clicked, and does nothing if no
 * addon was found.
 */
namespace GameLibrary.Revenue.IAP.UI.Windows.Components
{
   public class RestorePurchasesButton : PurchaseButton
   {
      protected override void OnClickHandler()
      {
         if (m_theAddon != null)
         {
            m_theAddon.RestorePurchases();
         }
      }
   }
}
