/*
 * Runs the popup that opens a locked inventory chest at once for hard currency. Initialize stores
 * the inventory slot index and its controllers, borrows the 3D chest visual for ChestPosition, and
 * fills the labels. To show the price and to pay, a new RewardUnlocker is started on the slot's
 * reward at the current UTC time. After a successful payment the reward is claimed and removed
 * from the inventory, the save is requested, the popup is closed and the chest slot is told what
 * was claimed.
 */
using UnityEngine;
using System;

using TMPro;

using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Localization;

using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Utils;
using GameLibrary.OnLine.Time.Addons.Interfaces;
using GameLibrary.OnLine.Time.Addons.Config;

using GameLibrary.Gameplay.Rewards.SaveGame.Data;

using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using UnityEngine.UI;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards;

public class ECDS2017_Inventory_UnLockWithHardCurrencyPopUp : LocalizableMonoBehaviour {

    public Transform ChestPosition;

    [Header("Lb References")]
    public TMP_Text lb_UnlockNowPopUp_Title;
    public TMP_Text lb_UnlockNowPopUp_TimeLeft;
    public TMP_Text lb_UnlockNowPopUp_ButtonHardCurrency;
    public TMP_Text lb_UnlockNowPopUp_ButtonDescription;

    private RewardAddonUserData _rewardData;
    private RewardBackendAddon _rewardAddon;
    private int _rewardIndex;
    private DRATAVIO.ECDS2017.UI.Windows.M300_ChestRewardsInventoryController _windowViewController;
    private ECDS2017_Inventory_RewardChest m_UI_InventoryChestSlot;
    DRATAVIO.ECDS2017.UI.Windows.P305_RewardsWindowViewController m_P305_RewardsWindowViewController;
    private bool initialized;

    public void Initialize( RewardAddonUserData _rewardData,
                            RewardBackendAddon _rewardAddon,
                            int index,
                            DRATAVIO.ECDS2017.UI.Windows.M300_ChestRewardsInventoryController WindowViewController,
                            ECDS2017_Inventory_RewardChest _UI_InventoryChestSlot,
                            DRATAVIO.ECDS2017.UI.Windows.P305_RewardsWindowViewController P305_PopupController)
    {
        this._rewardData = _rewardData;
        this._rewardAddon = _rewardAddon;
        this._rewardIndex = index;
        _windowViewController = WindowViewController;
        m_UI_InventoryChestSlot = _UI_InventoryChestSlot;
        m_P305_RewardsWindowViewController = P305_PopupController;


        m_UI_InventoryChestSlot = _UI_InventoryChestSlot;

        // The chest shown is the reward in the inventory slot at this popup's index, not an active
        // unlocker.
        if (_rewardData != null)
        {
            _windowViewController.PutChest3DVisualsInPlace(ChestPosition, _rewardData.RewardInventorySlots[_rewardIndex]);
        }

        // Translates directly because the reward and index that the labels depend on only exist
        // after Initialize.
        DoTranslateImpl();
        initialized = true;

    }

    public void UnlockWithHardCurrency()
    {

        if (_rewardData != null)
        {
            if (initialized)
            {
                //*******************************

                RewardUnlocker unlocker = new RewardUnlocker();
                // The unlocker is started right now, so the price it asks for covers the full
                // unlock time.
                unlocker.SetRewardAndStartUnlock(_rewardData.RewardInventorySlots[this._rewardIndex], DateTime.UtcNow, this._rewardIndex);

                if (unlocker.PayWithHardCurrency())
                {
                    new DRATAVIO.ECDS2017.Analytics.Data.ItemTimeSkippedAnalyticsAction(unlocker, "hc").Send();

                    // Claiming happens before the reward is dropped from the inventory slot, and
                    // both happen before the save request, so the save already includes the
                    // change.
                    unlocker.Claim();
                    _rewardData.DropRewardFromInventoryAt(this._rewardIndex);

                    GameLibrary.Core.Utils.Singleton<GameApp>.Instance.RequestSaveGame();

                    this.BackToInventoryWindow();
                    // The popup closes before the chest slot is notified with the claimed
                    // unlocker.
                    m_P305_RewardsWindowViewController.InputBack.Action();
                    m_UI_InventoryChestSlot.RewardClaimedWithHardCurrency(unlocker);
                }
            }
        }
    }

    public void BackToInventoryWindow()
    {
        _windowViewController.ResetChest3DVisuals();
    }

    protected override void OnDisable()
    {
        // Buttons pressed after the popup hides do nothing until Initialize runs again.
        initialized = false;
        base.OnDisable();
    }

    #region Localization
    protected override bool AutoTranslateOnEnable
    {
        get { return true; }
    }

    protected override void DoTranslateImpl()
    {
        lb_UnlockNowPopUp_Title.text = TranslationMgr.GetString("STR_FREE_ROAM_UNLOCK_CHEST");

        // Shows the full required unlock time, because the chest has not started unlocking.
        TimeSpan ts = new TimeSpan(0, 0, _rewardData.RewardInventorySlots[_rewardIndex].RequiredTime2UnlockInSeconds);
        lb_UnlockNowPopUp_TimeLeft.text = TimeUtils.GetDisplayTime(ts);

        // A throwaway unlocker, started the same way as in UnlockWithHardCurrency, so the price
        // shown matches the price charged at that moment.
        RewardUnlocker unlocker = new RewardUnlocker();
        unlocker.SetRewardAndStartUnlock(_rewardData.RewardInventorySlots[_rewardIndex], DateTime.UtcNow, _rewardIndex);
        lb_UnlockNowPopUp_ButtonHardCurrency.text = (unlocker.RequiredHardCurrency2Unlock).ToString();
        lb_UnlockNowPopUp_ButtonDescription.text = TranslationMgr.GetString("STR_FREE_ROAM_OPEN_NOW");

    }
    #endregion Translate
}
