namespace DRATAVIO.ECDS2017.UI.Components
{
    using System;
    using DRATAVIO.ECDS2017.UI.Windows;
    using GameLibrary.Core.App;
    using GameLibrary.Core.SaveGame.Data;
    using GameLibrary.Core.UI.Input.Model.Navigation;
    using GameLibrary.Core.Utils;
    using GameLibrary.Revenue.IAP.Addons;
    using GameLibrary.Revenue.IAP.SaveGame.Data;

    /// <summary>
    /// Monobehaviour hat handles the starter pack entry point UI and logic
    /// </summary>
    [UnityEngine.RequireComponent(typeof(InputWindowNavigation))]
    public class StarterPackEntryPointOffer : EntryPointOffer
    {
        /// <summary>
        /// Holds the In App Purchasea data.
        /// </summary>
        private RevenueInAppAddonUserData m_theData;

        /// <summary>
        /// Gets a value indicating whether the offer can be claim.
        /// </summary>
        protected override bool CanBeClaim
        {
            get
            {
                // Claimable only while time remains. Without IAP data the pending time is
                // TimeSpan.MaxValue, so it stays claimable.
                return this.PendingTime.TotalSeconds > .0;
            }
        }

        /// <summary>
        /// Called when enabled.
        /// Grabs the in app purchase data of the current user.
        /// </summary>
        protected override void OnEnable()
        {
            if (GameApp.IsInstanceValid)
            {
                UserData userData = GameApp.Instance.UserMgr.GetCurrentUser;
                if (userData != null)
                {
                    // The cast gives null when the addon data is another type, leaving m_theData
                    // null.
                    this.m_theData = userData.GetAddonData(RevenueInAppBackendAddon.ADDON_TOKEN) as RevenueInAppAddonUserData;
                }
            }

            // The data is fetched first, so m_theData is already set when base.OnEnable runs.
            base.OnEnable();
        }

        /// <summary>
        /// Computes the pending time.
        /// </summary>
        /// <returns>Returns the time left until the limited time offer ends.</returns>
        protected override TimeSpan ComputePendingTime()
        {
            if (this.m_theData != null)
            {
                // If the offer ends at 12:00 UTC and it is now 11:30, this gives 30 minutes. After
                // the end it is negative.
                return this.m_theData.GetLimitedTimeOffer(this.Product) - DateTime.UtcNow;
            }

            return TimeSpan.MaxValue;
        }

        /// <summary>
        /// What to do when the offer can be lastchanced.
        /// </summary>
        protected override void LastChance()
        {
            // The last-chance bundle window opens only when the product still allows a last
            // chance.
            if (this.m_theData.CanOfferLastChance(this.Product))
            {
                InputWindowNavigation inputWindowNav = this.GetComponent<InputWindowNavigation>();
                if (inputWindowNav != null && inputWindowNav.WindowConfiguration != null)
                {
                    (inputWindowNav.WindowConfiguration as P002_BundleWindowConfiguration).IsLastChance = true;
                    // IsLastChance is set before Action, so the window opens in last-chance mode.
                    inputWindowNav.Action();
                }
            }
        }
    }
}
