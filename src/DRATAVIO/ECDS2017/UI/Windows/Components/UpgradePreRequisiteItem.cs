namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
    using DRATAVIO.ECDS2017.SaveGame.Data;
    using GameLibrary.Core.App;
    using GameLibrary.Core.UI.Localization;
    using GameLibrary.Core.Utils;
    using GameLibrary.Gameplay.Tweaks.Addons;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Monobehaviour that holds the UI and logic of a perk-needed requirement.
    /// </summary>
    public class UpgradePreRequisiteItem : LocalizableMonoBehaviour
    {
        #region Public

        /// <summary>
        /// The stat icon
        /// </summary>
        public Image StatIcon;

        /// <summary>
        /// The stat name label
        /// </summary>
        public TMP_Text StatNameLabel;

        /// <summary>
        /// The level label
        /// </summary>
        public TMP_Text LevelLabel;

        /// <summary>
        /// The current level label
        /// </summary>
        public TMP_Text CurrentLevelLabel;

        /// <summary>
        /// The is fullfilled go
        /// </summary>
        public GameObject IsFullFilledGO;

        /// <summary>
        /// The is not fullfilled go
        /// </summary>
        public GameObject IsNotFullFilledGO;

        /// <summary>
        /// The stat sprites
        /// </summary>
        public Sprite[] StatSprites;

        #endregion

        #region Private

        /// <summary>
        /// The requirement linker
        /// </summary>
        private Requirement m_requirement;

        /// <summary>
        /// the wallet
        /// </summary>
        private ECDS2017Wallet m_theWallet;

        /// <summary>
        /// The car data
        /// </summary>
        private CarData m_carData;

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
        /// Do the translation
        /// </summary>
        protected override void DoTranslateImpl()
        {
            // The level label needs no requirement, so it is translated even before
            // SetRequirement.
            this.LevelLabel.text = this.TranslationMgr.GetString("STR_LEVEL");
            // The stat name depends on the requirement, so it waits until SetRequirement has run.
            if (this.m_requirement != null)
            {
                this.StatNameLabel.text = this.GetStatName();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the requirement.
        /// </summary>
        /// <param name="_requirement">The requirement.</param>
        /// <param name="_theWallet">The user scoped wallet.</param>
        /// <param name="_carData">The car data.</param>
        public void SetRequirement(Requirement _requirement, ECDS2017Wallet _theWallet, CarData _carData)
        {
            // _requirement must not be null, because RefreshUI dereferences it at once. The view
            // is refreshed immediately.
            this.m_requirement = _requirement;
            this.m_theWallet = _theWallet;
            this.m_carData = _carData;
            this.RefreshUI();
        }

        #endregion

        /// <summary>
        /// Refresh the view.
        /// </summary>
        private void RefreshUI()
        {
            // StatIcon and IsNotFullFilledGO are optional. The other labels and objects must be
            // assigned.
            if (this.StatIcon != null)
            {
                this.StatIcon.sprite = this.GetStatIcon();
            }

            this.CurrentLevelLabel.text = this.GetValue();

            bool isFullFilled = this.m_requirement.IsFullFilled(this.m_theWallet, this.m_carData, false);
            this.IsFullFilledGO.SetActive(isFullFilled);
            if (this.IsNotFullFilledGO != null)
            {
                this.IsNotFullFilledGO.SetActive(!isFullFilled);
            }
        }

        /// <summary>
        /// Gets the name of the stat.
        /// </summary>
        /// <returns>The stat stored in a string</returns>
        private string GetStatName()
        {
            switch (this.m_requirement.RequirementType)
            {
                case CarUpgradeParameterType.NEEDED_POWER_LEVEL_AT:
                    // Without a translation manager the raw key is shown.
                    return this.TranslationMgr == null ? "STR_POWER" : this.TranslationMgr.GetString("STR_POWER");
                case CarUpgradeParameterType.NEEDED_BRAKE_LEVEL_AT:
                    return this.TranslationMgr == null ? "STR_BRAKES" : this.TranslationMgr.GetString("STR_BRAKES");
                case CarUpgradeParameterType.NEEDED_CONTROL_LEVEL_AT:
                    return this.TranslationMgr == null ? "STR_CONTROL" : this.TranslationMgr.GetString("STR_CONTROL");
            }

            // Requirement types other than the three stat levels show the enum member name.
            return System.Enum.GetName(typeof(CarUpgradeParameterType), this.m_requirement.RequirementType);
        }

        /// <summary>
        /// Gets the stat icon.
        /// </summary>
        /// <returns>The Sprite of the Icon</returns>
        private Sprite GetStatIcon()
        {
            // StatSprites is indexed by offset from NEEDED_POWER_LEVEL_AT, so its order must
            // follow the enum. A type before that value, or past the end of the array, throws
            // IndexOutOfRangeException.
            return this.StatSprites[(int)this.m_requirement.RequirementType - (int)CarUpgradeParameterType.NEEDED_POWER_LEVEL_AT];
        }

        /// <summary>
        /// Retrieves the value of the stat.
        /// </summary>
        /// <returns>The item to display</returns>
        private string GetValue()
        {
            var appTweaksAddon = GameApp.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            int value = 1;
            if (appTweaksAddon != null)
            {
                ECDS2017TweaksData tweaksData = (ECDS2017TweaksData)appTweaksAddon.Data;
                switch (this.m_requirement.RequirementType)
                {
                    case CarUpgradeParameterType.NEEDED_POWER_LEVEL_AT:
                        value += tweaksData.GetMaxCarStat(this.m_carData.CarType, UpgradeType.POWER);
                        break;
                    case CarUpgradeParameterType.NEEDED_BRAKE_LEVEL_AT:
                        value += tweaksData.GetMaxCarStat(this.m_carData.CarType, UpgradeType.BRAKE);
                        break;
                    case CarUpgradeParameterType.NEEDED_CONTROL_LEVEL_AT:
                        value += tweaksData.GetMaxCarStat(this.m_carData.CarType, UpgradeType.HANDLING);
                        break;
                }
            }

            // Shows Quantity + 1, e.g. a stored quantity of 2 displays "3".
            return (this.m_requirement.Quantity + 1).ToString();
        }
    }
}
