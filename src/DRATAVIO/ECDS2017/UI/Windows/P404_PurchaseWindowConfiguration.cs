/*
 * Data for the purchase failure popup: the in-app purchase item and the Unity IAP
 * PurchaseFailureReason of the failed attempt.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Revenue.IAP.Addons.Data;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/P404_Purchase Fail")]
    public class P404_PurchaseWindowConfiguration : WindowConfiguration
    {
        public InAppPurchaseItem Item;

        public PurchaseFailureReason Error;
    }
}
