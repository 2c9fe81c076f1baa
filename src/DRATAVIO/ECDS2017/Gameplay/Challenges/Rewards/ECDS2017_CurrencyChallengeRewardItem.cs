/*
 * Currency reward item configured with hard and soft currency amounts. It exposes them both as a
 * per-type quantity map for previews and as two grantable reward items.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges.Rewards
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Challenges/Reward Item/Currency")]
    public sealed class ECDS2017_CurrencyChallengeRewardItem : ECDS2017_ChallengeRewardItem
    {
        #region Public Attributes

        public uint HardCurrencyQuantity = 0;
        public uint SoftCurrencyQuantity = 0;

        #endregion    // Public Attributes

        #region Private Attributes

        /// <summary>
        /// Private, so Unity does not serialize it; it is built on the first read of
        /// RewardsQuantity.
        /// </summary>
        private Dictionary<ItemType, uint> m_RewardsQuantity = null;

        #endregion    // Private Attributes

        #region Public Properties

        public override Dictionary<ItemType, uint> RewardsQuantity
        {
            get
            {
                // Built once from the two fields and then reused. Later edits to the quantities
                // reach GetRewards but not this map within the same instance.
                if (m_RewardsQuantity == null)
                {
                    m_RewardsQuantity = new Dictionary<ItemType, uint>();
                    m_RewardsQuantity.Add(ItemType.HARD_CURRENCY, HardCurrencyQuantity);
                    m_RewardsQuantity.Add(ItemType.SOFT_CURRENCY, SoftCurrencyQuantity);
                }
                return m_RewardsQuantity;
            }
        }

        #endregion    // Public Properties

        #region Public Methods

        /// <summary>
        /// Returns 0 for any item type other than hard and soft currency.
        /// </summary>
        public override uint GetQuantityByItemType(ItemType _ItemType)
        {
            uint Quantity;
            if (!RewardsQuantity.TryGetValue(_ItemType, out Quantity))
            {
                Quantity = 0;
            }
            return Quantity;
        }

        /// <summary>
        /// Both currency items are returned even when a quantity is 0.
        /// </summary>
        public override List<RewardItem> GetRewards()
        {
            List<RewardItem> Rewards = new List<RewardItem>();
            Rewards.Add(new RewardItemHardCurrency()
            {
                Quantity = this.HardCurrencyQuantity
            });
            Rewards.Add(new RewardItemSoftCurrency()
            {
                Quantity = this.SoftCurrencyQuantity
            });
            return Rewards;
        }

        #endregion    // Public Methods
        
    }
}
