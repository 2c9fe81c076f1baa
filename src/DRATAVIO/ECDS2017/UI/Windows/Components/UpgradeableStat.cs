namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
    using DRATAVIO.ECDS2017.SaveGame.Data;
    using GameLibrary.Core.Addons.Interfaces;
    using GameLibrary.Core.App;
    using GameLibrary.Core.UI.Addons;
    using GameLibrary.Core.UI.Localization;
    using GameLibrary.Core.UI.Windows.Controller;
    using GameLibrary.Core.UI.Windows.Database;
    using GameLibrary.Core.UI.Windows.ViewController;
    using GameLibrary.Core.Utils;
    using GameLibrary.Gameplay.Tweaks.Addons;
    using GameLibrary.Gameplay.Tweaks.Addons.Data;
    using GameLibrary.Gameplay.Tweaks.Data;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The upgradeable stat class
    /// </summary>
    public class UpgradeableStat : LocalizableMonoBehaviour
    {
        #region Common

        /// <summary>
        /// The type of upgrade
        /// </summary>
        public UpgradeType UpgradeType;

        /// <summary>
        /// The show upgrade window ID
        /// </summary>
        public WindowId ShowUpgradeWindowId;

        /// <summary>
        /// The show upgrade window configuration
        /// </summary>
        public WindowConfiguration ShowUpgradeWindowConfiguration;

        /// <summary>
        /// The item label
        /// </summary>
        [Header("Common")]
        public TMP_Text HeaderTitleLabel;

        #endregion

        #region Level

        /// <summary>
        /// The group that holds the level
        /// </summary>
        [Header("Level")]
        public GameObject GroupLevelGo;

        /// <summary>
        /// The icon header label that shows up when level is displayed
        /// </summary>
        public TMP_Text HeaderLevelLabel;

        /// <summary>
        /// The current level header
        /// </summary>
        public TMP_Text HeaderCurrentLevelLabel;

        #endregion

        #region Max level

        /// <summary>
        /// The group enabled when the level has been reached already
        /// </summary>
        [Header("Max level")]
        public GameObject GroupMaxGo;

        /// <summary>
        /// The maximum level label.
        /// </summary>
        public TMP_Text HeaderMaxLevelLabel;

        #endregion

        #region Images

        /// <summary>
        /// The upgrade type image
        /// </summary>
        [Header("Images")]
        public Image UpgradeTypeImage;

        /// <summary>
        /// The upgrade sprites
        /// </summary>
        public Sprite[] UpgradeSprites;

        #endregion

        #region Buttons

        /// <summary>
        /// The upgrade button game object
        /// </summary>
        [Header("Buttons")]
        public GameObject UpgradeButton;

        /// <summary>
        /// The upgrade button label.
        /// </summary>
        public TMP_Text UpgradeButtonLabel;

        /// <summary>
        /// The can upgrade button game object
        /// </summary>
        public GameObject CanUpgradeButton;

        /// <summary>
        /// The can upgrade button label
        /// </summary>
        public TMP_Text CanUpgradeButtonLabel;

        #endregion

        #region private

        /// <summary>
        /// The window manager object
        /// </summary>
        private WindowManager m_windowMgr;

        /// <summary>
        /// The tweaks data object
        /// </summary>
        private ECDS2017TweaksData m_tweaksData;

        /// <summary>
        /// The current slot.
        /// </summary>
        private ECDS2017Slot m_theSlot;

        /// <summary>
        /// The wallet object.
        /// </summary>
        private ECDS2017Wallet m_theWallet;

        /// <summary>
        /// The car data
        /// </summary>
        private CarData m_currentCarData;

        /// <summary>
        /// The upgrade data
        /// </summary>
        private UpgradeLevel m_upgradeData;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the AutoTranslate method is executed.
        /// </summary>
        protected override bool AutoTranslateOnEnable
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Core

        /// <summary>
        /// Translates this instance.
        /// </summary>
        protected override void DoTranslateImpl()
        {
            // Runs on every enable because AutoTranslateOnEnable returns true; the title key comes
            // from the stat name of UpgradeType.
            this.HeaderTitleLabel.text = this.TranslationMgr.GetString(CarUpgradeRequirement.GetStatName(this.UpgradeType));
            this.HeaderLevelLabel.text = this.TranslationMgr.GetString("STR_LEVEL");
            this.HeaderMaxLevelLabel.text = this.TranslationMgr.GetString("STR_MAX_LEVEL");
            // Both buttons share one string, so only one of them is visible at a time but both
            // stay translated.
            this.UpgradeButtonLabel.text = this.CanUpgradeButtonLabel.text = this.TranslationMgr.GetString("STR_UPGRADE_BUTTON");
        }

        /// <summary>
        /// Waked up this instance.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            var appContext = GameApp.Instance;
            // Relies on the UI backend addon being registered; the 'as' cast yields null if the
            // addon has another type.
            var uiBackEndAddon = appContext.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
            this.m_windowMgr = uiBackEndAddon.WindowManager;
            var appTweaksAddon = appContext.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            this.m_tweaksData = (ECDS2017TweaksData)appTweaksAddon.Data;
            var currentUser = appContext.UserMgr.GetCurrentUser;
            this.m_theWallet = (ECDS2017Wallet)currentUser.Wallet;
            // Added here and removed in OnDisable, so each enable/disable cycle registers exactly
            // one wallet listener.
            this.m_theWallet.OnCurrencyChangeEvent.AddListener(this.OnCurrencyChangeEventHandler);
            this.m_theSlot = currentUser.GetCurrentSlot<ECDS2017Slot>();
            this.m_currentCarData = this.m_theSlot.CurrentCarData;
            // Must run last: it reads the car data, tweaks and wallet assigned above.
            this.GrabUpgradeData();
        }

        /// <summary>
        /// Sleeps this instance.
        /// </summary>
        protected override void OnDisable()
        {
            // Drops the listener that OnShowUpgradeClickHandler may have added, so a disabled stat
            // is not refreshed by a later purchase.
            M210_GarageWindowConfiguration garageConfig = this.ShowUpgradeWindowConfiguration as M210_GarageWindowConfiguration;
            if (garageConfig != null)
            {
                garageConfig.OnUpgradePurchasedEvent.RemoveListener(this.OnUpgradeCompletedEventHandler);
            }

            this.m_upgradeData = null;

            this.m_currentCarData = null;

            // Removal needs the same wallet instance the listener was added to, so the reference
            // is cleared only afterwards.
            if (this.m_theWallet != null)
            {
                this.m_theWallet.OnCurrencyChangeEvent.RemoveListener(this.OnCurrencyChangeEventHandler);
                this.m_theWallet = null;
            }

            this.m_theSlot = null;

            this.m_tweaksData = null;

            // Base teardown runs after this component has released its own references and
            // listeners.
            base.OnDisable();
        }

        /// <summary>
        /// Refreshes the upgrade data when a relevant currency changes.
        /// </summary>
        /// <param name="_currencyName">Currencyt name to check</param>
        private void OnCurrencyChangeEventHandler(string _currencyName)
        {
            // Refreshes only for currencies that can change this stat's requirement: hard and soft
            // currency, the upgrade points of this stat's own type, and the blueprints of the
            // current car. Needs m_currentCarData, which is set only while enabled.
            if (_currencyName == "Hard" ||
                _currencyName == "Soft" ||
                (_currencyName == "Upgrade Point Brake" && this.UpgradeType == UpgradeType.BRAKE) ||
                (_currencyName == "Upgrade Point Handling" && this.UpgradeType == UpgradeType.HANDLING) ||
                (_currencyName == "Upgrade Point Power" && this.UpgradeType == UpgradeType.POWER) ||
                _currencyName == ECDS2017Wallet.GetBlueprintCurrencyName(this.m_currentCarData.CarType))
            {
                this.GrabUpgradeData();
            }
        }

        /// <summary>
        /// Shows the upgrade click event handler.
        /// </summary>
        public void OnShowUpgradeClickHandler()
        {
            M210_GarageWindowConfiguration garageConfig = this.ShowUpgradeWindowConfiguration as M210_GarageWindowConfiguration;
            if (garageConfig != null)
            {
                // Hands the current slot, wallet, car and requirement to the shared configuration
                // before navigating, so the upgrade window works on the same state this stat
                // shows.
                garageConfig.TweaksData = this.m_tweaksData;
                garageConfig.TheSlot = this.m_theSlot;
                garageConfig.TheWallet = this.m_theWallet;
                garageConfig.CurrentCarData = this.m_currentCarData;
                garageConfig.UpgradeType = this.UpgradeType;
                garageConfig.UpgradeData = this.m_upgradeData;
                // Remove before Add so repeated clicks leave a single listener instead of stacking
                // duplicates.
                garageConfig.OnUpgradePurchasedEvent.RemoveListener(this.OnUpgradeCompletedEventHandler);
                garageConfig.OnUpgradePurchasedEvent.AddListener(this.OnUpgradeCompletedEventHandler);
            }

            this.m_windowMgr.NavigateTo(this.ShowUpgradeWindowId, this.ShowUpgradeWindowConfiguration, false);
        }

        /// <summary>
        /// Called on upgrade completed event handler.
        /// </summary>
        public void OnUpgradeCompletedEventHandler()
        {
            M210_GarageWindowConfiguration garageConfig = this.ShowUpgradeWindowConfiguration as M210_GarageWindowConfiguration;
            if (garageConfig != null)
            {
                // One-shot: the listener is dropped after the first purchase and re-added on the
                // next click.
                garageConfig.OnUpgradePurchasedEvent.RemoveListener(this.OnUpgradeCompletedEventHandler);
            }

            this.GrabUpgradeData();
        }

        /// <summary>
        /// Grab Upgrade Level data
        /// </summary>
        private void GrabUpgradeData()
        {
            // Stays 0 for any type other than the three below, so it is treated as level 0.
            int currentData = 0;
            switch (this.UpgradeType)
            {
                case UpgradeType.POWER:
                    // POWER reads the speed upgrade level.
                    currentData = this.m_currentCarData.SpeedUpdadeLevel.StoredValue;
                    break;

                case UpgradeType.BRAKE:
                    currentData = this.m_currentCarData.BrakeUpgradeLevel.StoredValue;
                    break;

                case UpgradeType.HANDLING:
                    currentData = this.m_currentCarData.HandlingUpgradeLevel.StoredValue;
                    break;
            }

            this.HeaderCurrentLevelLabel.text = this.GetCurrentValue();
            // Sprites are indexed by enum value minus one: value 1 uses element 0. A value of 0 or
            // one past the array length throws.
            this.UpgradeTypeImage.sprite = this.UpgradeSprites[(int)this.UpgradeType - 1];

            // Stored levels are zero-based. With a max of 5, stored 4 is still upgradeable, while
            // stored 5 shows the max group.
            if (currentData < this.m_tweaksData.GetMaxCarStat(this.m_currentCarData.CarType, this.UpgradeType))
            {
                this.GroupLevelGo.SetActive(true);
                this.GroupMaxGo.SetActive(false);

                // Requirements are looked up with the current stored level, i.e. the cost of
                // moving to the next level.
                this.m_upgradeData = this.m_tweaksData.GetUpgradeRequisitesForStatAndLevel(this.m_currentCarData.CarType, this.UpgradeType, currentData);
                bool canUpgrade = this.m_upgradeData.IsFullFilled(this.m_theWallet, this.m_currentCarData, false);

                // Exactly one of the two buttons is active; the "can upgrade" variant shows only
                // when the requirement is met.
                this.UpgradeButton.SetActive(!canUpgrade);
                this.CanUpgradeButton.SetActive(canUpgrade);
            }
            else
            {
                this.GroupLevelGo.SetActive(false);
                this.GroupMaxGo.SetActive(true);
            }
        }

        /// <summary>
        /// Gets the value of the Upgrad Level
        /// </summary>
        /// <returns>A string with the value of current level</returns>
        private string GetCurrentValue()
        {
            switch (this.UpgradeType)
            {
                case UpgradeType.POWER:
                    // Shown one-based: stored 0 displays "1".
                    return (this.m_currentCarData.SpeedUpdadeLevel.StoredValue + 1).ToString();

                case UpgradeType.BRAKE:
                    return (this.m_currentCarData.BrakeUpgradeLevel.StoredValue + 1).ToString();

                case UpgradeType.HANDLING:
                    return (this.m_currentCarData.HandlingUpgradeLevel.StoredValue + 1).ToString();
            }

            // Any other upgrade type shows "?".
            return "?";
        }

        #endregion
    }
}
