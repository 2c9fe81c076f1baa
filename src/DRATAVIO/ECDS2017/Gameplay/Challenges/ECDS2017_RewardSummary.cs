/*
 * Result of a reward preview: an unlock flag per tier number, plus summed item quantities per item
 * type.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    public class ECDS2017_RewardSummary
    {
        public Dictionary<int, bool> RewardsUnlocked;
        public Dictionary<ItemType, uint> RewardsQuantity;
    }
}
