/*
 * Drives one chest slot in the rewards inventory. It shows one of four views (empty, stored,
 * unlocking or claim), chosen from the player's reward save data. Initialize stores the save data,
 * backend addon, slot index, parent controller and window manager, then calls CheckChestSlotState.
 * The popup close handlers call CheckChestSlotState again so the view is re-derived from the data.
 * The skip-time, hard-currency, claim and reveal popups are opened through the window manager with
 * configuration objects held by this slot, and each popup registers a close listener that its
 * handler removes when it fires.
 */
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows;
using GameLibrary.Core;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.OnLine.Time.Utils;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot states. A slot's current state decides which of the four child views is active and which
/// holder the shared mystery box visual is parented under.
/// </summary>
public enum ChestState { empty, stored, unlocking, toclaim };

namespace DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards
{
    public class ECDS2017_Inventory_RewardChest : LocalizableMonoBehaviour
    {
        [Header("Mistery Box")]
        public MisteryBoxVisual misteryBoxVisual;


        [Header("Empty View")]
        public RectTransform EmptyView;
        public TMP_Text lb_EmptyText;

        [Header("Stored View")]
        public RectTransform StoredView;
        public TMP_Text lb_TimerStoredView;
        public TMP_Text lb_UnlockButton;
        public TMP_Text lb_LockedTitleStoredView;
        public Button UnlockButton;
        public RectTransform Stored_MisteryBoxPather;

        [Header("Unlocking View")]
        public RectTransform UnlockingView;
        public TMP_Text lb_TimerUnlockingView;
        public TMP_Text lb_SkipTimeButton;
        public RectTransform Unlocking_MisteryBoxPather;

        [Header("Claim View")]
        public RectTransform ClaimView;
        public TMP_Text lb_ClaimButton;
        public RectTransform Claim_MisteryBoxPather;

        [Header("SkipTimePopUP")]
        public WindowId skipTimePopUpID;
        public P304_RewardsWindowConfiguration skipTimePopUPConfiguration;

        [Header("ClaimChestPopUp")]
        public WindowId ClaimChestPopUpID;
        public P303_RewardsWindowConfiguration claimChestPopUPConfiguration;

        [Header("UnlockWithHardCurrencyPopUP")]
        public WindowId UnlockWithHardCurrencyPopUPID;
        public P305_RewardsWindowConfiguration UnlockWithHardCurrencyPopUPConfiguration;

        [Header("RewardOpenerPopUP")]
        public WindowId RevealWindowId;
        public P301_RewardsWindowConfiguration RevealWindowConfiguration;

        #region Private Atributes

        private WindowManager m_windowMgr;

        private M300_ChestRewardsInventoryController ChestRewardsViewController = null;

        /// <summary>
        /// Starts as empty. UpdateTimers reads it to decide whether the countdown label needs
        /// refreshing.
        /// </summary>
        private ChestState chestState = ChestState.empty;

        private RewardAddonUserData m_theRewardAddonUserData = null;
        private RewardBackendAddon m_rewardAddon = null;
        private RewardItem rewardItem = null;
        private RewardUnlocker rewardUnlockerItem = null;
        /// <summary>
        /// Used both as an index into RewardInventorySlots and as the value compared with
        /// SourceInventorySlot of unlocker slot 0, so it must be a valid inventory index.
        /// </summary>
        private int slotIndex = 0;

        #endregion

        /// <summary>
        /// Must run before any button handler, because they all dereference the stored addon, save
        /// data and window manager. It ends by picking the first view from the data.
        /// </summary>
        public void Initialize( RewardAddonUserData rewardData
                        , RewardBackendAddon rewardAddon
                        , int index
                        , M300_ChestRewardsInventoryController chestRewardWindowController
                        , WindowManager windowMgr)
        {
            m_windowMgr = windowMgr;

            m_theRewardAddonUserData = rewardData;
            m_rewardAddon = rewardAddon;
            slotIndex = index;
            this.ChestRewardsViewController = chestRewardWindowController;

            CheckChestSlotState();
        }

        public void CheckChestSlotState()
        {
            // Without save data the slot shows as empty instead of failing on the slot arrays
            // below.
            if( m_theRewardAddonUserData == null)
            {
                SetEmptyView();
                return;
            }

            // Because && binds tighter than ||, this reads as "inventory entry set, or (unlocker 0
            // exists and came from this slot)". For example, slot 2 with an empty inventory entry
            // but unlocker 0 whose SourceInventorySlot is 2 still enters the branch.
            if ( (m_theRewardAddonUserData.RewardInventorySlots[slotIndex] != null)
                || (m_theRewardAddonUserData.RewardUnlockerSlots[0] != null) && (m_theRewardAddonUserData.RewardUnlockerSlots[0].SourceInventorySlot == slotIndex))
            {
                // somehow, if RewardUnlockerSlot = 0 and its the slotindex, we consider as this slot into RewardUnlockerSlot[].
                if (m_theRewardAddonUserData.RewardUnlockerSlots[0] != null && (m_theRewardAddonUserData.RewardUnlockerSlots[0].SourceInventorySlot == slotIndex))
                {
                    // The unlocker test runs before the inventory test, so a slot named by
                    // unlocker 0 shows unlocking or claim even if its inventory entry is also set.
                    // rewardUnlockerItem is assigned here, and SetUnlockingView and UpdateTimers
                    // read Time2Display from it.
                    rewardItem = m_theRewardAddonUserData.RewardUnlockerSlots[0].Reward;
                    rewardUnlockerItem = m_theRewardAddonUserData.RewardUnlockerSlots[0];

                    // CanBeClaim picks the claim view. Otherwise the reward is still counting down
                    // and the unlocking view shows its remaining time.
                    if ( m_theRewardAddonUserData.RewardUnlockerSlots[0].CanBeClaim )
                    {
                        //reward ready for claim
                        SetClaimView();
                    }
                    else
                    {
                        SetUnlockingView();
                    }
                }
                else
                {
                    // Only rewardItem is refreshed here. rewardUnlockerItem keeps whatever value
                    // it had before.
                    rewardItem = m_theRewardAddonUserData.RewardInventorySlots[slotIndex];
                    SetStoredView();
                }
            }
            else
            {
                // Reached when neither the inventory entry nor unlocker 0 belongs to this slot.
                // The cached reward fields are left as they were.
                SetEmptyView();
            }
        }

        #region Translation Implementation

        protected override bool AutoTranslateOnEnable => true;

        /// <summary>
        /// Only the fixed captions are set here. The timer labels are written by the state setters
        /// and UpdateTimers.
        /// </summary>
        protected override void DoTranslateImpl()
        {
            lb_EmptyText.text =         TranslationMgr.GetString("STR_FREE_ROAM_EMPTY_SLOT");
            lb_UnlockButton.text =      TranslationMgr.GetString("STR_FREE_ROAM_UNLOCK");
            lb_LockedTitleStoredView.text = TranslationMgr.GetString("STR_FREE_ROAM_LOCKED");
            lb_SkipTimeButton.text =    TranslationMgr.GetString("STR_FREE_ROAM_SKIP_ALL_TIME");
            lb_ClaimButton.text =       TranslationMgr.GetString("STR_FREE_ROAM_CLAIM");
        }
        #endregion

        /// <summary>
        /// Switches straight to the unlocking view without calling
        /// ConfigureChestVisualRepresentation. The box visual keeps its current parent and active
        /// state, and the timer label is not rewritten.
        /// </summary>
        public void UnlockChest()
        {
            chestState = ChestState.unlocking;

            if ( rewardItem != null)
            {
                misteryBoxVisual.SetRewardVisualRepresentation(rewardItem);
            }

            this.EmptyView.gameObject.SetActive(false);
            this.StoredView.gameObject.SetActive(false);
            this.UnlockingView.gameObject.SetActive(true);
            this.ClaimView.gameObject.SetActive(false);
        }

        #region SLOT STATES

        /// <summary>
        /// Moves the shared box visual back under this slot's own transform and hides it before
        /// showing the empty view.
        /// </summary>
        private void SetEmptyView( )
        {
            chestState = ChestState.empty;
            ConfigureChestVisualRepresentation(chestState);
            this.EmptyView.gameObject.SetActive(true);
            this.StoredView.gameObject.SetActive(false);
            this.UnlockingView.gameObject.SetActive(false);
            this.ClaimView.gameObject.SetActive(false);
        }

        private void SetStoredView()
        {
            chestState = ChestState.stored;

            ConfigureChestVisualRepresentation(chestState, this.rewardItem);

            // The stored view shows the full unlock duration rather than a countdown. For example,
            // RequiredTime2UnlockInSeconds = 3600 gives a one-hour TimeSpan, which is formatted by
            // TimeUtils.GetDisplayTime.
            TimeSpan timeSpan = new TimeSpan(0, 0, this.rewardItem.RequiredTime2UnlockInSeconds);
            string displayTime = TimeUtils.GetDisplayTime(timeSpan, true);
            this.lb_TimerStoredView.text = displayTime;

            this.EmptyView.gameObject.SetActive(false);
            this.StoredView.gameObject.SetActive(true);
            this.UnlockingView.gameObject.SetActive(false);
            this.ClaimView.gameObject.SetActive(false);
        }

        private void SetUnlockingView()
        {
            chestState = ChestState.unlocking;

            ConfigureChestVisualRepresentation(chestState, this.rewardItem);

            // Needs rewardUnlockerItem to be set. Both callers assign it first, in
            // CheckChestSlotState and in UnlockChestButtonClic.
            TimeSpan timeSpan = rewardUnlockerItem.Time2Display;
            string displayTime = TimeUtils.GetDisplayTime(timeSpan, true);
            this.lb_TimerUnlockingView.text = displayTime;

            this.EmptyView.gameObject.SetActive(false);
            this.StoredView.gameObject.SetActive(false);
            this.UnlockingView.gameObject.SetActive(true);
            this.ClaimView.gameObject.SetActive(false);
        }

        private void SetClaimView()
        {
            chestState = ChestState.toclaim;

            ConfigureChestVisualRepresentation(chestState, this.rewardItem);

            this.EmptyView.gameObject.SetActive(false);
            this.StoredView.gameObject.SetActive(false);
            this.UnlockingView.gameObject.SetActive(false);
            this.ClaimView.gameObject.SetActive(true);
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Asks the addon to move this slot's stored reward into the unlocker. If it refuses, the
        /// hard-currency popup is offered instead.
        /// </summary>
        public void UnlockChestButtonClic()
        {
			
			if( this.rewardItem == null )
			{
				Debug.LogError("Item Null :(");
				return;
			}

			if( m_rewardAddon.Start2UnlockFromInventory( this.rewardItem ) )
            {
                // After a successful start, the reward lives in unlocker slot 0. Both fields are
                // read back from there before SetUnlockingView, which reads Time2Display from the
                // unlocker.
                this.rewardItem = m_theRewardAddonUserData.RewardUnlockerSlots[0].Reward;
                this.rewardUnlockerItem = m_theRewardAddonUserData.RewardUnlockerSlots[0];
                SetUnlockingView();

                // The analytics event is built from the reward as read back from the unlocker
                // slot.
                ItemActivatedAnalyticsAction iaaAction = new ItemActivatedAnalyticsAction( this.rewardItem );
                iaaAction.Send( );

                rewardUnlockerItem.init_unlock_time( );

                AMenu.mInstance.showRateCenter(5);
			}
            else
            {
                // reward addon - wasn't able to unlock from inventory ...
                //that means that the slot is busy.
                ShowUnlokWithCurrencyPopUP();
            }
		}

		/// <summary>
		/// Fills the skip-time configuration with this slot's data and a reference back to this
		/// component, so the popup can act on this slot. SkipTimeButtonClick is added as the close
		/// listener and removes itself when it runs.
		/// </summary>
		public void ShowSkipTimePopUP()
		{
            this.skipTimePopUPConfiguration.index = this.slotIndex;
            this.skipTimePopUPConfiguration.rewardAddon = this.m_rewardAddon;
            this.skipTimePopUPConfiguration.rewardData = this.m_theRewardAddonUserData;
            this.skipTimePopUPConfiguration._UI_InventoryChestSlot = this;
            this.skipTimePopUPConfiguration.WindowViewController = ChestRewardsViewController;

            this.skipTimePopUPConfiguration.OnCloseClickEvent.AddListener(SkipTimeButtonClick);
            this.m_windowMgr.NavigateTo(skipTimePopUpID, skipTimePopUPConfiguration, false, NavigationActionPriority.ExecuteIfReady);
        }

        /// <summary>
        /// Uses the same close handler as the skip-time popup. SkipTimeButtonClick removes itself
        /// from both configurations, so whichever popup closed, neither keeps the listener.
        /// </summary>
        public void ShowUnlokWithCurrencyPopUP()
        {
            this.UnlockWithHardCurrencyPopUPConfiguration.index = this.slotIndex;
            this.UnlockWithHardCurrencyPopUPConfiguration.rewardAddon = this.m_rewardAddon;
            this.UnlockWithHardCurrencyPopUPConfiguration.rewardData = this.m_theRewardAddonUserData;
            this.UnlockWithHardCurrencyPopUPConfiguration._UI_InventoryChestSlot = this;
            this.UnlockWithHardCurrencyPopUPConfiguration.WindowViewController = ChestRewardsViewController;

            this.UnlockWithHardCurrencyPopUPConfiguration.OnCloseClickEvent.AddListener(SkipTimeButtonClick);
            this.m_windowMgr.NavigateTo(UnlockWithHardCurrencyPopUPID, UnlockWithHardCurrencyPopUPConfiguration, false, NavigationActionPriority.ExecuteIfReady);
        }

        /// <summary>
        /// Same setup as the other popups, but closing returns through BackFromClaimChestPopUP.
        /// </summary>
        public void ShowClaimRewardChestPopUP()
        {
            this.claimChestPopUPConfiguration.index = this.slotIndex;
            this.claimChestPopUPConfiguration.rewardAddon = this.m_rewardAddon;
            this.claimChestPopUPConfiguration.rewardData = this.m_theRewardAddonUserData;
            this.claimChestPopUPConfiguration._UI_InventoryChestSlot = this;
            this.claimChestPopUPConfiguration.WindowViewController = ChestRewardsViewController;

            this.claimChestPopUPConfiguration.OnCloseClickEvent.AddListener(BackFromClaimChestPopUP);
            this.m_windowMgr.NavigateTo(ClaimChestPopUpID, claimChestPopUPConfiguration, false, NavigationActionPriority.ExecuteIfReady);
        }

        /// <summary>
        /// Re-reads the slot state first so the view reflects any time skip or purchase made in the
        /// popup, then detaches from both popup configurations.
        /// </summary>
        public void SkipTimeButtonClick()
        {
			CheckChestSlotState();

			skipTimePopUPConfiguration.OnCloseClickEvent.RemoveListener(SkipTimeButtonClick);
			UnlockWithHardCurrencyPopUPConfiguration.OnCloseClickEvent.RemoveListener(SkipTimeButtonClick);
        }

        /// <summary>
        /// Re-reads the slot state after the claim popup closes, then detaches its own listener.
        /// </summary>
        public void BackFromClaimChestPopUP()
        {
            CheckChestSlotState();

            claimChestPopUPConfiguration.OnCloseClickEvent.RemoveListener(BackFromClaimChestPopUP);
        }

        /// <summary>
        /// Opens the reveal window with the unlocker cached by CheckChestSlotState or
        /// UnlockChestButtonClic. FreeClaimButtonClick is removed from the claim popup's close
        /// event, although this component never adds it there.
        /// </summary>
        public void FreeClaimButtonClick( )
        {
            claimChestPopUPConfiguration.OnCloseClickEvent.RemoveListener(FreeClaimButtonClick);
        
            OpenCardsRevealWindow( this.rewardUnlockerItem );
        }

        /// <summary>
        /// The hard-currency path passes the unlocker in explicitly instead of relying on the
        /// cached field.
        /// </summary>
        public void RewardClaimedWithHardCurrency(RewardUnlocker unlockerItem)
        {
            OpenCardsRevealWindow( unlockerItem );
        }

        /// <summary>
        /// Runs when the reveal window closes. It clears both cached reward fields before
        /// re-checking, so the slot falls back to stored or empty according to the updated save
        /// data.
        /// </summary>
        private void OnContinueEventHandler()
        {
            RevealWindowConfiguration.OnCloseClickEvent.RemoveListener(OnContinueEventHandler);
            this.rewardUnlockerItem = null;
            this.rewardItem = null;
            CheckChestSlotState();
        }

        /// <summary>
        /// Same reset as OnContinueEventHandler, but it does not touch the reveal window's
        /// listener, so it can be called from outside that flow.
        /// </summary>
        public void ResetSlotAfterClaim()
        {
            this.rewardUnlockerItem = null;
            this.rewardItem = null;
            CheckChestSlotState();
        }


        /// <summary>
        /// Sets the reward to open and registers OnContinueEventHandler before navigating, so
        /// closing the reveal window resets this slot.
        /// </summary>
        public void OpenCardsRevealWindow( RewardUnlocker _unlocker)
        {
            this.RevealWindowConfiguration.Reward2Open = _unlocker;
            RevealWindowConfiguration.OnCloseClickEvent.AddListener(OnContinueEventHandler);
            this.m_windowMgr.NavigateTo(RevealWindowId, RevealWindowConfiguration, false, NavigationActionPriority.ExecuteIfReady);
        }

        /// <summary>
        /// Reopens the reveal window with its configuration as last set. It assigns neither
        /// Reward2Open nor a close listener.
        /// </summary>
        public void OpenCardsRevealWindow_Popups()
        {
            this.m_windowMgr.NavigateTo(RevealWindowId, RevealWindowConfiguration, false, NavigationActionPriority.ExecuteIfReady);
        }
        #endregion


        /// <summary>
        /// Meant to be called repeatedly by the owner. It only rewrites the label while the slot is
        /// unlocking and this component is active and enabled.
        /// </summary>
        public void UpdateTimers ()
        {
            if( chestState == ChestState.unlocking)
            {
                if( this.isActiveAndEnabled)
                {
                    TimeSpan timeSpan = rewardUnlockerItem.Time2Display;
                    string displayTime = TimeUtils.GetDisplayTime(timeSpan, true);

                    this.lb_TimerUnlockingView.text = displayTime;
                }
            }
        }

        #region Private Scope
        /// <summary>
        /// A single box visual is shared by all views and is moved by reparenting into the active
        /// view's holder. Passing false to SetParent keeps its local position, rotation and scale,
        /// so it takes the holder's placement.
        /// </summary>
        private void ConfigureChestVisualRepresentation(ChestState state, RewardItem rewardItem = null)
        {
            switch ( state )
            {
                case ChestState.empty:
                    misteryBoxVisual.transform.SetParent(this.transform, false);
                    misteryBoxVisual.gameObject.SetActive(false);
                    break;

                case ChestState.stored:

                    // With a null reward the box keeps whatever appearance it last had. The same
                    // applies in the two cases below.
                    if ( rewardItem != null)
                    {
                        misteryBoxVisual.SetRewardVisualRepresentation(rewardItem);
                    }

                    misteryBoxVisual.gameObject.SetActive(true);
                    misteryBoxVisual.transform.SetParent(Stored_MisteryBoxPather, false);

                    break;

                case ChestState.unlocking:

                    if (rewardItem != null)
                    {
                        misteryBoxVisual.SetRewardVisualRepresentation(rewardItem);
                    }
                    misteryBoxVisual.gameObject.SetActive(true);
                    misteryBoxVisual.transform.SetParent(Unlocking_MisteryBoxPather, false);
                    break;

                case ChestState.toclaim:

                    if (rewardItem != null)
                    {
                        misteryBoxVisual.SetRewardVisualRepresentation(rewardItem);
                    }

                    misteryBoxVisual.gameObject.SetActive(true);
                    misteryBoxVisual.transform.SetParent(Claim_MisteryBoxPather, false);
                    break;
            }
        }
        #endregion
    }
}
