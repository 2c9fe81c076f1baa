/*
 * Runs the popup that shortens the timer of the chest currently being unlocked. Initialize stores
 * the reward data, the inventory slot index, the owning inventory controller and the P304 popup
 * controller. It borrows the inventory's 3D chest for ChestPosition and signs up for time ticks.
 * Each tick calls RefreshData, which closes the popup once the chest can be claimed; otherwise it
 * updates the remaining time, the hard-currency price and the video-skip amount. The two skip
 * actions act only when the active unlocker, slot 0 of RewardUnlockerSlots, came from this popup's
 * inventory index. OnDisable unregisters from ticks and clears the initialized flag.
 */
using UnityEngine;
using System;

using TMPro;
using UnityEngine.UI;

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

using GameLibrary.Gameplay.Tweaks.Addons;

using DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards;

public class ECDS2017_Inventory_SkipTimePopup : LocalizableMonoBehaviour, ITimeTickNotifier 
{
    public Transform ChestPosition;

    [Header("Lb References")]
    public TMP_Text lb_PopUpTitle;
    public TMP_Text lb_TimeLeftText;

    public TMP_Text lb_OpenNowButtonText;
    public TMP_Text lb_OpenNowDescription;

    public TMP_Text lb_SkipTimeButtonText;
    public TMP_Text lb_SkipTimeDescription;

    public GameLibrary.Core.UI.Input.Model.Navigation.GUIInputBack InputBack;

    /// <summary>
    /// Set by Initialize; the skip actions do nothing until initialized is true.
    /// </summary>
    private RewardAddonUserData         _rewardData;
    private RewardBackendAddon          _rewardAddon;
    private int                         _rewardIndex;
    private DRATAVIO.ECDS2017.UI.Windows.M300_ChestRewardsInventoryController _windowViewController;
    private ECDS2017_Inventory_RewardChest m_UI_InventoryChestSlot;
    private TweaksBackendAddon          theTweaksAddon;
    DRATAVIO.ECDS2017.UI.Windows.P304_RewardsWindowViewController _P304_PopUpController;
    private bool initialized;

    /// <summary>
    /// Passed to WatchVideo as the token for the rewarded video that skips time.
    /// </summary>
    public string SkiptTimeTocken_VideoReward = "skip_timer_incentivized";

    public void Initialize( RewardAddonUserData         rewardData,
                            RewardBackendAddon          rewardAddon,
                            int                         index,
                            DRATAVIO.ECDS2017.UI.Windows.M300_ChestRewardsInventoryController WindowViewController,
                            ECDS2017_Inventory_RewardChest _UI_InventoryChestSlot,
                            DRATAVIO.ECDS2017.UI.Windows.P304_RewardsWindowViewController P304_PopUpController)
    {
        _rewardData     = rewardData;
        _rewardAddon    = rewardAddon;
        _rewardIndex    = index;
        _windowViewController = WindowViewController;
        m_UI_InventoryChestSlot = _UI_InventoryChestSlot;
        _P304_PopUpController = P304_PopUpController;


        // The chest is placed only when there is reward data and the first unlocker slot holds an
        // unlocker.
        if (_rewardData != null)
        {
            if (_rewardData.RewardUnlockerSlots[0] != null)
            {
                _windowViewController.PutChest3DVisualsInPlace(ChestPosition, _rewardData.RewardUnlockerSlots[0].Reward);
            }
        }

        // Cached here, but RefreshData looks it up again if it is still null.
        theTweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;

        TimeManagerBackendAddon timeManagerBackendAddon = GameApp.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;
        if(timeManagerBackendAddon != null)
        {
            // From here on, each tick refreshes the labels. OnDisable removes the notifier.
            timeManagerBackendAddon.AddNotifier(1, true, this);
        }

        initialized = true;
    }

    public void Tick(float _elapsedTime)
    {
        RefreshData();
    }

    public void SkipTimeWithVideoReward()
    {

        // A skip goes ahead only when data exists, the popup is initialized, the unlocker's source
        // slot matches this popup's index, the chest is not yet claimable and videos are allowed.
        // If any check fails, control falls through to BackToInventoryWindow.
        if (_rewardData != null)
        {
            if (initialized)
            {
                RewardUnlocker unlocker = _rewardData.RewardUnlockerSlots[0];
                bool _rightIndex = unlocker.SourceInventorySlot == this._rewardIndex;
                if (initialized)
                {
                    if (_rightIndex == true)
                    {
                        if (!_rewardData.RewardUnlockerSlots[0].CanBeClaim)
                        {
                            if (unlocker.CanUseVideos)
                            {
                                // BackToInventoryWindow is given as the video callback. When
                                // WatchVideo returns true, the ad analytics are sent, one daily
                                // video is used up, the P304 popup is closed and the chest visual
                                // is returned.
                                if (unlocker.WatchVideo(false, SkiptTimeTocken_VideoReward, BackToInventoryWindow))
                                {
                                    new DRATAVIO.ECDS2017.Analytics.Data.ItemTimeSkippedAnalyticsAction(unlocker, "ad").Send();
                                    _rewardData.ConsumeDailyVideo();
                                    _P304_PopUpController.InputBack.Action();
                                    _windowViewController.ResetChest3DVisuals();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs for every path that did not return early, so the shared chest visual goes back to
        // the inventory controller.
        BackToInventoryWindow();
    }

    public void SkipTimeWithHardCurrency()
    {

        if (_rewardData != null)
        {
            if (initialized)
            {
                RewardUnlocker unlocker = _rewardData.RewardUnlockerSlots[0];
                bool _rightIndex = unlocker.SourceInventorySlot == this._rewardIndex;
                if (initialized)
                {
                    if (_rightIndex == true)
                    {
                        // Unlike the video path, this path does not check CanBeClaim, and nothing
                        // happens at all when payment fails.
                        if (unlocker.CanUseHardCurrency)
                        {
                            if (unlocker.PayWithHardCurrency())
                            {
                                new DRATAVIO.ECDS2017.Analytics.Data.ItemTimeSkippedAnalyticsAction(unlocker, "hc").Send();
                                // The visual is returned before the P304 popup is closed through
                                // its back input.
                                BackToInventoryWindow();
                                _P304_PopUpController.InputBack.Action();
                            }
                        }
                    }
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
        // Mirrors the AddNotifier in Initialize.
        TimeManagerBackendAddon timeManagerBackendAddon = GameApp.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;
        if(timeManagerBackendAddon != null)
        {
            timeManagerBackendAddon.RemoveNotifier(1, true, this);
        }

        // Cleared so that button presses after the popup hides do nothing until Initialize runs
        // again.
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
        lb_PopUpTitle.text = TranslationMgr.GetString("STR_REWARD_INVENTORY_SKIPTIME_POPUP_TITLE");
        lb_OpenNowDescription.text = TranslationMgr.GetString("STR_REWARD_INVENTORY_OPENNOW_BUTTON_DESCRIPTION");
        // The fixed 3 here is a placeholder; RefreshData replaces it on each tick with the skip
        // duration taken from the tweaks.
        lb_SkipTimeButtonText.text = TranslationMgr.GetString("STR_FREE_ROAM_SKIP_HOUR", 3);

        if (_rewardData != null)
        {
            // The time and price labels are filled only when data is present; the static labels
            // are filled either way.
            lb_TimeLeftText.text = TimeUtils.GetDisplayTime(_rewardData.RewardUnlockerSlots[0].Time2Display);
            lb_OpenNowButtonText.text = _rewardData.RewardUnlockerSlots[0].RequiredHardCurrency2Unlock.ToString();
        }
        lb_SkipTimeDescription.text = TranslationMgr.GetString("STR_SKIP_TIMER_WITH_VIDEO_TITLE");
    }
    #endregion Translate


    //********************************
    public void RefreshData()
    {
        // Once the timer has run out, the popup hands the visual back and closes itself instead of
        // showing zero time.
        if (_rewardData.RewardUnlockerSlots[0].CanBeClaim)
        {
            BackToInventoryWindow();
            InputBack.Action();
            return;
        }

        lb_TimeLeftText.text = TimeUtils.GetDisplayTime(_rewardData.RewardUnlockerSlots[0].Time2Display);
        lb_OpenNowButtonText.text = _rewardData.RewardUnlockerSlots[0].RequiredHardCurrency2Unlock.ToString();

        // Update Skip time info
        if (theTweaksAddon == null)
        {
            theTweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
        }

        DRATAVIO.ECDS2017.Gameplay.Tweaks.ECDS2017TweaksData theTweaksData = theTweaksAddon.Data as DRATAVIO.ECDS2017.Gameplay.Tweaks.ECDS2017TweaksData;

        // The remaining time is cut down to whole seconds; for example, a pending time of 5400.7
        // seconds becomes 5400. The tweaks then turn that into the number of seconds a video
        // skips.
        int secondsLeft = (int)(_rewardData.RewardUnlockerSlots[0].RealPendingTime.TotalSeconds);

        int skipSeconds = theTweaksData.GetVideoAdsSkipSeconds(secondsLeft);

        // Turns the skip seconds into a TimeSpan so it can use the same display formatting as the
        // remaining-time label.
        TimeSpan ts = new TimeSpan(0, 0, skipSeconds);


        lb_SkipTimeButtonText.text = TranslationMgr.GetString("STR_FREE_ROAM_SKIP_HOUR", GameLibrary.OnLine.Time.Utils.TimeUtils.GetDisplayTime(ts));
    }//EndFunc
}
