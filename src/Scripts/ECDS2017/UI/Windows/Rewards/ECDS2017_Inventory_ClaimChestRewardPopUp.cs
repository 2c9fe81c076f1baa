/*
 * Runs the chest-claim popup, which offers a free claim and a doubled claim through a rewarded
 * video. Initialize must be called first. It stores the reward data, addon, slot index, inventory
 * controller, chest slot and popup controller, places the chest 3D visual at ChestPosition, and
 * sets the initialized flag that OnDisable clears. Both claim paths end in ClaimRewardClick, which
 * resets the 3D visuals, sends the popup's back action, and then lets the chest slot open the
 * reveal window.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards;
using GameLibrary.Core;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using System;
using TMPro;
using UnityEngine;

public class ECDS2017_Inventory_ClaimChestRewardPopUp : LocalizableMonoBehaviour
{

    public Transform ChestPosition;

    [Header("Lb References")]
    public TMP_Text lb_ClaimNowPopUp_Title;
    public TMP_Text lb_ClaimNowPopUp_ButtonClaim;
    public TMP_Text lb_ClaimNowPopUp_ButtonClaimDescription;
    public TMP_Text lb_ClaimNowPopUp_ButtonClaimX2;
    public TMP_Text lb_ClaimNowPopUp_ButtonClaimX2Description;

    /// <summary>
    /// Token passed both to the video request and to the analytics event sent after the video.
    /// </summary>
    public string Claimx2_VideoRewardToken = "chest_x2_incentivized";

    #region Private Atributes

    private RewardAddonUserData m_rewardData = null;
    private RewardBackendAddon m_rewardAddon = null;
    private int _rewardIndex;
    private M300_ChestRewardsInventoryController _windowViewController = null;
    private DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards.ECDS2017_Inventory_RewardChest m_UI_InventoryChestSlot  = null;
    private DRATAVIO.ECDS2017.UI.Windows.P303_RewardsWindowViewController m_P303_RewardsWindowViewController = null;

    private bool initialized = false;
    #endregion

    public void Initialize( RewardAddonUserData rewardData 
                            , RewardBackendAddon rewardAddon 
                            , int index
                            , M300_ChestRewardsInventoryController WindowViewController
                            , DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards.ECDS2017_Inventory_RewardChest _UI_InventoryChestSlot
                            , DRATAVIO.ECDS2017.UI.Windows.P303_RewardsWindowViewController P303_PopupController)
    {
        m_rewardData = rewardData;
        m_rewardAddon = rewardAddon;
        _rewardIndex = index;
        _windowViewController = WindowViewController;
        m_UI_InventoryChestSlot = _UI_InventoryChestSlot;
        m_P303_RewardsWindowViewController = P303_PopupController;

        // Reads unlocker slot 0 directly, so Initialize expects that slot to hold a reward.
        _windowViewController.PutChest3DVisualsInPlace(this.ChestPosition, m_rewardData.RewardUnlockerSlots[0].Reward);

        initialized = true;
    }

    public void Claim_x2_WithVideoReward()
    {
        if( m_rewardData != null && initialized)
        {
            // True only when unlocker 0 was started from the slot this popup was opened for.
            bool sourceIndex = m_rewardData.RewardUnlockerSlots[0].SourceInventorySlot == _rewardIndex;
            if( initialized){

                if (sourceIndex && m_rewardData.RewardUnlockerSlots[0].CanBeClaim){
                    // When the unlocker already grants double quantity, the claim goes through at
                    // once without a video.
                    if (m_rewardData.RewardUnlockerSlots[0].ShouldGiveDoubleQuantity)
                    {
                        ClaimRewardClick();
                    }
                    else
                    {
                        // If videos cannot be used, the button does nothing.
                        if( m_rewardData.RewardUnlockerSlots[0].CanUseVideos)
                        {
                            // The callback consumes a daily video, claims the reward and sends the
                            // analytics event, in that order.
                            bool requestStarted = m_rewardData.RewardUnlockerSlots[0].WatchVideo(true, Claimx2_VideoRewardToken,
                                () => {
                                    // Consume the video
                                    m_rewardData.ConsumeDailyVideo();
                                    // Consume the reward
                                    ClaimRewardClick();

                                    // Send Analytic
                                    new IncentivizedVideoAnalyticsAction(Claimx2_VideoRewardToken).Send();
                                });
                        }
                    }
                }
            }
        }
    }

    public void ClaimRewardClick()
    {
        RewardUnlocker unlocker = m_rewardData.RewardUnlockerSlots[0];

        // Order matters: the 3D visuals are reset first, the back action then closes the popup,
        // and only then does the chest slot open the reveal window with its cached unlocker.
        BackToInventoryWindow();
        m_P303_RewardsWindowViewController.InputBack.Action();
        m_UI_InventoryChestSlot.FreeClaimButtonClick();
    }

    public void BackToInventoryWindow()
    {
        _windowViewController.ResetChest3DVisuals();
    }

    protected override void OnDisable()
    {
        // Clearing the flag makes Claim_x2_WithVideoReward do nothing until Initialize is called
        // again on the next opening.
        initialized = false;
        base.OnDisable();
    }

    protected override bool AutoTranslateOnEnable => true;
    protected override void DoTranslateImpl()
    {
        lb_ClaimNowPopUp_Title.text = TranslationMgr.GetString("STR_FREE_ROAM_CLAIM_REWARDS");
        lb_ClaimNowPopUp_ButtonClaim.text = TranslationMgr.GetString("STR_FREE_ROAM_CLAIM");
        lb_ClaimNowPopUp_ButtonClaimDescription.text = TranslationMgr.GetString("STR_FREE_ROAM_OPEN_NOW");
        lb_ClaimNowPopUp_ButtonClaimX2.text = TranslationMgr.GetString("STR_FREE_ROAM_CLAIMX2");
        lb_ClaimNowPopUp_ButtonClaimX2Description.text = TranslationMgr.GetString("STR_FREE_ROAM_DOUBLE_REWARD");
    }
}
