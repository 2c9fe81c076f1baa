/*
 * Abstract reward item asset. The time-tier reward sums RewardsQuantity for previews and grants
 * the list from GetRewards when claiming.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using System.Collections.Generic;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges.Rewards
{
    public abstract class ECDS2017_ChallengeRewardItem : ScriptableObject
    {

        public abstract Dictionary<ItemType, uint> RewardsQuantity { get; }

        public abstract List<RewardItem> GetRewards();
        public abstract uint GetQuantityByItemType(ItemType _ItemType);
    }
}
