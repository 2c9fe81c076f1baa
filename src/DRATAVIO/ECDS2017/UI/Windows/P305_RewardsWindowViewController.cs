/*
 * Passes the configuration's five values and this window to unlockWithHardCurrencyPopUp, first in
 * DynamicConfigure and again in OnShow, so the popup uses the latest configuration each time it is
 * shown. OnHide fires the configuration's close event after the base hide.
 */
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class P305_RewardsWindowViewController : PopupWindowViewController
    {
        public ECDS2017_Inventory_UnLockWithHardCurrencyPopUp unlockWithHardCurrencyPopUp;

        protected P305_RewardsWindowConfiguration CFG => (P305_RewardsWindowConfiguration) Configuration;

        #region PopupWindowViewController

        protected internal override void OnShow()
        {
            base.OnShow();

            unlockWithHardCurrencyPopUp.Initialize(CFG.rewardData, CFG.rewardAddon, CFG.index, CFG.WindowViewController, CFG._UI_InventoryChestSlot, this);
        }

        protected internal override void OnHide()
        {
            base.OnHide();

            if (CFG != null)
            {
                // Subscribers on the configuration run after the base hide has finished.
                CFG.OnCloseClickEvent.Invoke();
            }
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            // Same call as in OnShow, with the same arguments.
            unlockWithHardCurrencyPopUp.Initialize(CFG.rewardData, CFG.rewardAddon, CFG.index, CFG.WindowViewController, CFG._UI_InventoryChestSlot, this);
        }
        #endregion
    }
}
