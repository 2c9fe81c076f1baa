/*
 * Runs the premium gacha panel on the rewards screen, always working on the first entry of the
 * user's gacha inventory. Initialize fetches the reward addon and user data and shows that box.
 * DynamicConfigure refreshes the price, the purchase button and the choice between purchase and
 * open-pending. A purchase prefers hard currency over soft, spends it, and records the reward as
 * pending to claim. It then opens the reveal window with a close listener that refreshes the price
 * state. A pending reward left unopened can be reopened later through OnOpenPendingGacha.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using TMPro;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using GameLibrary.Core.App;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.Addons.Interfaces;

using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;

using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Addons.Interfaces;

using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;

using GameLibrary.Gameplay.Tweaks.Addons;
using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Gachas;
using DRATAVIO.ECDS2017.SaveGame.Data;

public class M300_GachaClaimController : LocalizableMonoBehaviour
{
    [Header("Reward Opener")]
    public WindowId RevealWindowId;
    public DRATAVIO.ECDS2017.UI.Windows.P301_RewardsWindowConfiguration RevealWindowConfiguration;

    [Header("Gacha")]
    public TMP_Text GachaTitleLabel;
    public TMP_Text GachaDescription1Label;
    public Button GachaPurchaseButton;
    public TMP_Text GachaPriceLabel;

    public Button GachaOpenPendingButton;
    public TMP_Text GachaOpenPendingLabel;

    public PurchaseGachaFireAnalytics GachaFireAnalytics;

    public MisteryBoxVisual GachaBox;

    /// <summary>
    /// Filled by Initialize; DynamicConfigure does nothing while the addon is null.
    /// </summary>
    RewardBackendAddon m_theRewardAddon;
    RewardAddonUserData m_theRewardAddonUserData;
    WindowManager m_windowMgr;

    #region Unity Handlers
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
    #endregion Unity Handlers

    #region Localization
    protected override bool AutoTranslateOnEnable
    {
        get { return true; }
    }

    protected override void DoTranslateImpl()
    {
        GachaTitleLabel.text = TranslationMgr.GetString("STR_PREMIUM_CRATE_TITLE");

        GachaUnlocker _gachaRewardBox = GetCurrentGachaBox();
        // The content count falls back to 5 when there is no gacha box; otherwise it is the number
        // of rewards inside the mystery box.
        GachaDescription1Label.text = TranslationMgr.GetString("STR_PREMIUM_CRATE_CONTENT", 
                                                                _gachaRewardBox == null ? 5 : 
                                                                                   (_gachaRewardBox.Reward as RewardItemMisteryBox).Rewards.Count); 

    }
    #endregion Translate

    void Awake()
    {
        if (GachaPriceLabel != null)
        {
            if(GachaOpenPendingButton != null)
            {
                if(GachaOpenPendingLabel == null)
                {
                }
            }
        }
    }

    // Initialization
    public void Initialize(
            WindowManager _windowMgr)
    {
        // Without a valid app instance nothing is set up, and the fields stay null.
        if (GameApp.IsInstanceValid == false)
        {
            return;
        }

        m_theRewardAddon = GameApp.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;
        if (m_theRewardAddon != null)
        {
            RewardBackendAddonConfig addonConfig = m_theRewardAddon.AddonConfig as RewardBackendAddonConfig;
        }

        m_theRewardAddonUserData = GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;

        m_windowMgr = _windowMgr;

        // Shows the current gacha box and starts its idle animation straight away.
        GachaBox.SetRewardVisualRepresentation(GetCurrentGachaBox().Reward);
        GachaBox.StartIdleAnimation();
    }//End Initialize

    public void DynamicConfigure()
    {
        if (m_theRewardAddon != null)
        {
            GachaBox.SetRewardVisualRepresentation(GetCurrentGachaBox().Reward);
            GachaBox.StartIdleAnimation();

            // Recomputes whether the box can be bought and what it costs before the buttons are
            // switched.
            OnGachaExpiredEventHandler();

            // Only one of the two buttons is shown: with at least one pending reward the player
            // opens it instead of buying again.
            bool _gachaPending = m_theRewardAddonUserData.Pending2ClaimRewardCount > 0;
            GachaPurchaseButton.gameObject.SetActive(_gachaPending == false);
            GachaOpenPendingButton.gameObject.SetActive(_gachaPending == true);
        }
    }//End DynamicConfigure

    public void OnPurchaseGacha()
    {
        GachaUnlocker currentGacha = GetCurrentGachaBox();

        // A box that cannot be claimed ignores the click. Hard currency is tried before soft, and
        // if neither is allowed nothing happens.
        if (currentGacha.CanBeClaim)
        {
            ECDS2017Wallet wallet = GameApp.Instance.UserMgr.GetCurrentUser.Wallet as ECDS2017Wallet;

            if (currentGacha.CanUseHardCurrency)
            {
                // The price is cast to uint and passed together with the currency name "Hard" or
                // "Soft", which the wallet uses to pick the balance.
                this.PurchaseGacha(wallet, (uint)currentGacha.RequiredHardCurrency2Unlock, currentGacha, "Hard");
            }
            else if (currentGacha.CanUseSoftCurrency)
            {
                this.PurchaseGacha(wallet, (uint)currentGacha.RequiredSoftCurrency2Unlock, currentGacha, "Soft");
            }
        }
    }//End OnPurchaseGacha

    public void OpenCardsRevealWindow(RewardUnlocker _unlocker)
    {
        RevealWindowConfiguration.Reward2Open = _unlocker;
        // A listener is added each time the window opens; OnContinueEventGachaHandler removes it
        // again on close, so listeners do not pile up.
        RevealWindowConfiguration.OnCloseClickEvent.AddListener(OnContinueEventGachaHandler);
        m_windowMgr.NavigateTo(RevealWindowId, RevealWindowConfiguration, false, NavigationActionPriority.ExecuteIfReady);
    }//EndFunc

    public void OnOpenPendingGacha()
    {
        // The box opens only when the user data holds this box's reward as pending.
        if (m_theRewardAddonUserData.Pending2ClaimRewardCount > 0)
        {
            GachaUnlocker _gachaRewardBox = GetCurrentGachaBox();
            if(m_theRewardAddonUserData.HasPending2ClaimReward(_gachaRewardBox.Reward) == true)
            {
                OpenCardsRevealWindow(_gachaRewardBox);
            }
        }
    }//End OnOpenPendingGacha

    private void OnGachaExpiredEventHandler()
    {
        RewardAddonUserData rewardAddonUserData = GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;
        TweaksBackendAddon tweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
        ECDS2017TweaksData tweaksData = tweaksAddon.Data as ECDS2017TweaksData;

        // The same first-entry rule as GetCurrentGachaBox, but read from the current user's data
        // each time.
        GachaUnlocker unlocker = rewardAddonUserData.GachaInventory.First();
        if (unlocker != null)
        {
            GachaBox gachaBox = tweaksData.GachaBoxes.FirstOrDefault(_item => (int)_item.Id == unlocker.UserIdData);

            // The button follows CanBeClaim, but is turned off in any case when neither currency
            // can be used. The price label is set only for the currency that applies.
            GachaPurchaseButton.interactable = unlocker.CanBeClaim;
            if (unlocker.CanUseHardCurrency == true)
            {
                GachaPriceLabel.text = unlocker.RequiredHardCurrency2Unlock.ToString();
            }
            else if (unlocker.CanUseSoftCurrency == true)
            {
                GachaPriceLabel.text = unlocker.RequiredSoftCurrency2Unlock.ToString();

            }
            else
            {
                GachaPurchaseButton.interactable = false;
            }

        }
        else
        {
            GachaPurchaseButton.interactable = false;
        }


    }

    private void PurchaseGacha(ECDS2017Wallet _wallet, uint _amount, GachaUnlocker _unlocker, string _currencyType)
    {
        // The balance is checked before spending, and nothing changes unless SpendOfCurrency also
        // succeeds.
        if (_wallet.HasOfCurrencyAtLeast(_currencyType, _amount))
        {
            if (_wallet.SpendOfCurrency(_currencyType, _amount))
            {
                // The reward is recorded as pending before the reveal opens, so if the reveal is
                // left before claiming, DynamicConfigure shows the open-pending button.
                m_theRewardAddonUserData.AddPending2ClaimReward(_unlocker.Reward, false);
                GachaFireAnalytics.Reward = _unlocker.Reward as RewardItemMisteryBox;
                GachaFireAnalytics.OnClick();

                OpenCardsRevealWindow(_unlocker);
            }
        }
    }

    private GachaUnlocker GetCurrentGachaBox()
    {
        // Null when there is no user data; otherwise the first gacha inventory entry.
        return m_theRewardAddonUserData == null ? null : m_theRewardAddonUserData.GachaInventory.First(); 
    }

    private void OnContinueEventGachaHandler()
    {
        // Takes itself off the close event so the next OpenCardsRevealWindow adds exactly one
        // listener.
        RevealWindowConfiguration.OnCloseClickEvent.RemoveListener(OnContinueEventGachaHandler);

        OnGachaExpiredEventHandler();
    }
}    //EndClass
