namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
    using System;
    using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
    using DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation;
    using DRATAVIO.ECDS2017.Gameplay.Tweaks;
    using GameLibrary.Core.Addons.Interfaces;
    using GameLibrary.Core.App;
    using GameLibrary.Core.Utils;
    using GameLibrary.Gameplay.Rewards.Addons.Data;
    using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
    using GameLibrary.Gameplay.Tweaks.Addons;
    using UnityEngine;

    /// <summary>
    /// The Reward card item
    /// Shows a single reward as a card that can be flipped.
    /// Inherits from Monobehaviour
    /// </summary>
    public class RewardCardItem : MonoBehaviour
    {
        /// <summary>
        /// The card prefab.
        /// </summary>
        public CardItem CardItemPrefab;

        /// <summary>
        /// Holds tranform for the current card
        /// </summary>
        public Transform CardParent;

        /// <summary>
        /// Instance of the card.
        /// </summary>
        private CardItem m_cardItemInstance;

        /// <summary>
        /// The cards controller
        /// </summary>
        private P301_OpenCardsController m_cardsController;

        /// <summary>
        /// The tweaks data.
        /// </summary>
        private ECDS2017TweaksData m_tweaksData;

        /// <summary>
        /// Flips the card
        /// </summary>
        /// <returns>True if the card was hidden and has been flipped, false otherwise.</returns>
        public bool Flip()
        {
            // Requires SetRewardCard to have run first. Only a hidden card is flipped, so tapping
            // a revealed card again changes nothing and returns false.
            if (m_cardItemInstance.IsHidden)
            {
                m_cardItemInstance.Flip();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the reward card.
        /// Note : CardType refers to the item type selected defined by ItemType from the ItemType enum.
        /// </summary>
        /// <param name="_rewardItem">The reward item that needs to be spawned as a card</param>
        /// <param name="_isDoubleReward">Whether the reward is doubled</param>
        /// <param name="_cardsController">The cards controller.</param>
        public void SetRewardCard(RewardItem _rewardItem, bool _isDoubleReward, P301_OpenCardsController _cardsController)
        {
            // Kept so OnTap can hand this card to the controller. It stays null until this method
            // runs.
            m_cardsController = _cardsController;

            var card = Instantiate(CardItemPrefab);
            // worldPositionStays false keeps the prefab's local layout under CardParent.
            card.transform.SetParent(CardParent, false);
            m_cardItemInstance = card.GetComponent<CardItem>();

            // Every reward card starts hidden. Reward types other than these three leave the card
            // instance unconfigured.
            if (_rewardItem is RewardItemCarBlueprint)
            {
                var rewardBlueprint = (RewardItemCarBlueprint)_rewardItem;

                m_cardItemInstance.ConfigureCard(GetItemTypeByCarType(rewardBlueprint.Type), rewardBlueprint.Quantity, _isDoubleReward, true);
            }
            else if (_rewardItem is RewardItemUpgradePoint)
            {
                var rewardUpgradePoint = (RewardItemUpgradePoint)_rewardItem;

                m_cardItemInstance.ConfigureCard(GetItemTypeByUpgradeType(rewardUpgradePoint.Type), rewardUpgradePoint.Quantity, _isDoubleReward, true);
            }
            else if (_rewardItem is RewardItemCurrency)
            {
                var rewardSoft = (RewardItemCurrency)_rewardItem;
                // Any currency name other than "Hard" is shown as soft currency.
                m_cardItemInstance.ConfigureCard((rewardSoft.CurrencyName == "Hard") ? ItemType.HARD_CURRENCY : ItemType.SOFT_CURRENCY, rewardSoft.Quantity, _isDoubleReward, true);
            }
        }

        /// <summary>
        /// Tap event which is called by default when pressed.
        /// </summary>
        public void OnTap()
        {
            // The controller decides how the card is revealed. Tapping before SetRewardCard has
            // set it would dereference null.
            m_cardsController.RevealCard(this);
        }

        /// <summary>
        /// Gets the Item Type based on carId.
        /// </summary>
        /// <param name="_carType">The type of the car.</param>
        /// <returns>Returns VALID carbluprint type, invalid if otherwise.</returns>
        private ItemType GetItemTypeByCarType(CarType _carType)
        {
            // Tweaks data is looked up once and cached. The "as" cast gives null when the addon is
            // missing or of another type, and then the result is INVALID.
            if (m_tweaksData == null)
            {
                var appTweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
                if (appTweaksAddon != null)
                {
                    m_tweaksData = (ECDS2017TweaksData)appTweaksAddon.Data;
                }
            }

            return m_tweaksData == null ? ItemType.INVALID : m_tweaksData.GetBlueprintFromCarId(_carType);
        }

        /// <summary>
        /// Gets the Item Type based on the upgrade type.
        /// </summary>
        /// <param name="_upgradeType">Type of the _upgrade.</param>
        /// <returns>Returns valid upgradetype if found any or invalid if not found</returns>
        private ItemType GetItemTypeByUpgradeType(UpgradeType _upgradeType)
        {
            // Same lazy lookup as above. With no tweaks data the result is INVALID.
            if (m_tweaksData == null)
            {
                var appTweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
                if (appTweaksAddon != null)
                {
                    m_tweaksData = (ECDS2017TweaksData)appTweaksAddon.Data;
                }
            }

            return m_tweaksData == null ? ItemType.INVALID : m_tweaksData.GetBlueprintFromUpgradeType(_upgradeType);
        }
    }
}
