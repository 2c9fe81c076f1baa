/*
 * Config asset for the in-app purchase backend addon. It holds the purchase catalog and the events
 * raised on restore, on each purchase outcome and on time-limited product expiry, and it builds a
 * RevenueInAppBackendAddon bound to itself.
 */
using System;

using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;
using GameLibrary.Revenue.IAP.Addons.Data;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;





namespace GameLibrary.Revenue.IAP.Addons.Config
{
    /// <summary>
    /// Adds an entry for this asset under the Assets &gt; Create menu.
    /// </summary>
    [CreateAssetMenu(menuName = "Game Library/Addons/Revenue/InApp/Backend")]
    public sealed class RevenueInAppBackendAddonConfig : BackendAddonConfig
    {
        /// <summary>
        /// Concrete Serializable subclasses let Unity serialize these UnityEvents and show them in
        /// the Inspector.
        /// </summary>
        [Serializable]
        public class InAppRestoreEvent : UnityEvent { }

        [Serializable]
        public class InAppPurchaseEvent : UnityEvent<InAppPurchaseItem> { }

        [Serializable]
        public class InAppPurchaseFailEvent : UnityEvent<InAppPurchaseItem, PurchaseFailureReason> { }

        [Serializable]
        public class TimeLimitedProductExpiredEvent : UnityEvent<TimeLimitedInAppPurchaseItem> { }



        public InAppPurchaseCatalog InAppPurchaseCatalog;

        public InAppRestoreEvent OnInAppRestoreEvent = new InAppRestoreEvent();
        public InAppPurchaseEvent OnInAppPurchaseSuccessEvent = new InAppPurchaseEvent();
        public InAppPurchaseEvent OnInAppPurchasePendingEvent = new InAppPurchaseEvent();
        public InAppPurchaseFailEvent OnInAppPurchaseFailEvent = new InAppPurchaseFailEvent();

        public TimeLimitedProductExpiredEvent OnTimeLimitedProductExpiredEvent = new TimeLimitedProductExpiredEvent();





        public override int Ring => 3;





        /// <summary>
        /// GetAddonType and CreateAddon must name the same type; CreateAddon passes this config
        /// into the new addon.
        /// </summary>
        public override Type GetAddonType => typeof(RevenueInAppBackendAddon);

        public override Addon CreateAddon()
        {
            return new RevenueInAppBackendAddon(this);
        }
    }
}
