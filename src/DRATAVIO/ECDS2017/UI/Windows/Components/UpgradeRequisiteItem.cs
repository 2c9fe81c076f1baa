namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
    using DRATAVIO.ECDS2017.SaveGame.Data;
    using GameLibrary.Core.Addons.Interfaces;
    using GameLibrary.Core.App;
    using GameLibrary.Core.Utils;
    using GameLibrary.Gameplay.Tweaks.Addons;
    using GameLibrary.Gameplay.Tweaks.Addons.Data;
    using GameLibrary.Gameplay.Tweaks.Data;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Monobehaviour that holds the UI and logic of an upgrade item requirement.
    /// </summary>
    public class UpgradeRequisiteItem : MonoBehaviour
    {
        #region Public

        /// <summary>
        /// The card prefab.
        /// </summary>
        public GameObject CardPrefab;

        /// <summary>
        /// The card parent go
        /// </summary>
        public GameObject CardParentGo;

        /// <summary>
        /// The counter slider
        /// </summary>
        [Header("Counter")]
        public Slider CounterSlider;

        /// <summary>
        /// The counter label
        /// </summary>
        public TMP_Text CounterLabel;

        /// <summary>
        /// The image that appears when the requirement is not fullfilled yet.
        /// </summary>
        public Image NotFullFilledImage;

        /// <summary>
        /// The image used to show up when one can upgrade.
        /// </summary>
        public Image FullFilledImage;

        /// <summary>
        /// The color the slider takes when requirement is not fullfilled
        /// </summary>
        public Color NoFullFilledColor;

        /// <summary>
        /// The color the slider takes when requirement is fullfilled
        /// </summary>
        public Color FullFilledColor;

        /// <summary>
        /// The slider color
        /// </summary>
        public Image SliderColor;

        #endregion

        #region Private

        /// <summary>
        /// The requirement being shown
        /// </summary>
        private Requirement m_requirement;

        /// <summary>
        /// The card instance.
        /// </summary>
        private CardItem m_card;

        /// <summary>
        /// The car identifier.
        /// </summary>
        private CarType m_carId;

        /// <summary>
        /// The user wallet
        /// </summary>
        private ECDS2017Wallet m_theWallet;

        /// <summary>
        /// The tweak data
        /// </summary>
        private ECDS2017TweaksData m_tweaksData;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the requirement.
        /// </summary>
        /// <param name="_requirement">The requirement.</param>
        /// <param name="_carId">The attachide car.</param>
        /// <param name="_theWallet">The in user wallet.</param>
        public void SetRequirement(Requirement _requirement, CarType _carId, ECDS2017Wallet _theWallet)
        {
            // Shows one cost of an upgrade as a face-up card, with a slider and label comparing
            // the wallet amount with the required quantity.
            this.m_requirement = _requirement;
            this.m_carId = _carId;
            this.m_theWallet = _theWallet;

            // The card is created once and reused by later calls, which only reconfigure it.
            if (this.m_card == null)
            {
                GameObject card = Instantiate(this.CardPrefab);
                card.transform.SetParent(this.CardParentGo.transform, false);
                this.m_card = card.GetComponent<CardItem>();
            }

            // The card is shown face up with no double reward. Quantity is expected to be
            // non-negative for the uint casts.
            this.m_card.ConfigureCard(this.GetItemType4CarUpgradeParameterType(), (uint)this.m_requirement.Quantity, false, false);

            // maxValue must be set before value, because Slider clamps value to the current range.
            this.CounterSlider.maxValue = this.m_requirement.Quantity;
            string currencyName = this.GetCurrencyName4CarUpgradeParameterType();
            this.CounterSlider.value = (float)this.m_theWallet.GetQuantityOfCurrency(currencyName);
            // The label reads the clamped slider values, e.g. holding 15 against a requirement of
            // 10 shows "10/10".
            this.CounterLabel.text = string.Format("{0}/{1}", this.CounterSlider.value, this.CounterSlider.maxValue);

            // Fulfilment is checked against the wallet itself, not the clamped slider value.
            bool isFullFilled = this.m_theWallet.HasOfCurrencyAtLeast(currencyName, (uint)this.m_requirement.Quantity, false);
            this.NotFullFilledImage.gameObject.SetActive(!isFullFilled);
            this.FullFilledImage.gameObject.SetActive(isFullFilled);
            this.SliderColor.color = isFullFilled ? this.FullFilledColor : this.NoFullFilledColor;
        }

        #endregion

        /// <summary>
        /// Gets the type of the item from a caruoradeparam type
        /// </summary>
        /// <returns>The <see cref="ItemType"/></returns>
        private ItemType GetItemType4CarUpgradeParameterType()
        {
            switch (this.m_requirement.RequirementType)
            {
                case CarUpgradeParameterType.BLUEPRINT:
                    return this.GetItemType4CarType();
                case CarUpgradeParameterType.NEED_BRAKE_UPGRADE_POINT:
                    return ItemType.UPGRADE_BRAKE;
                case CarUpgradeParameterType.NEED_CONTROL_UPGRADE_POINT:
                    return ItemType.UPGRADE_CONTROL;
                case CarUpgradeParameterType.NEED_POWER_UPGRADE_POINT:
                    return ItemType.UPGRADE_POWER;
                case CarUpgradeParameterType.HARD_CURRENCY:
                    return ItemType.HARD_CURRENCY;
                case CarUpgradeParameterType.SOFT_CURRENCY:
                    return ItemType.SOFT_CURRENCY;
            }

            // Unmapped requirement types give INVALID, which leaves the card's faces unconfigured.
            return ItemType.INVALID;
        }

        /// <summary>
        /// Gets the currency type from current upgrade parameter.
        /// </summary>
        /// <returns>The currency type.</returns>
        private string GetCurrencyName4CarUpgradeParameterType()
        {
            // Returned names are used as wallet currency keys. Unmapped types give an empty name.
            switch (this.m_requirement.RequirementType)
            {
                case CarUpgradeParameterType.BLUEPRINT:
                    // Blueprint currency is per car, so m_carId must be set before this is called.
                    return ECDS2017Wallet.GetBlueprintCurrencyName(this.m_carId);
                case CarUpgradeParameterType.NEED_BRAKE_UPGRADE_POINT:
                    return "Upgrade Point Brake";
                case CarUpgradeParameterType.NEED_CONTROL_UPGRADE_POINT:
                    return "Upgrade Point Handling";
                case CarUpgradeParameterType.NEED_POWER_UPGRADE_POINT:
                    return "Upgrade Point Power";
                case CarUpgradeParameterType.HARD_CURRENCY:
                    return "Hard";
                case CarUpgradeParameterType.SOFT_CURRENCY:
                    return "Soft";
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the type of the item from a caruoradeparam type
        /// </summary>
        /// <returns>The <see cref="ItemType"/></returns>
        private ItemType GetItemType4CarType()
        {
            // Tweaks data is looked up once and cached. With no tweaks backend the result is
            // INVALID.
            if (this.m_tweaksData == null)
            {
                var appTweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
                if (appTweaksAddon != null)
                {
                    this.m_tweaksData = (ECDS2017TweaksData)appTweaksAddon.Data;
                }
            }

            return this.m_tweaksData == null ? ItemType.INVALID : this.m_tweaksData.GetBlueprintFromCarId(this.m_carId);
        }
    }
}
