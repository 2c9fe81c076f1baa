/*
 * Grants items by finish time. Each TierRewardData pairs a tier number with a reward item and a
 * maximum time, and tier 0 is the fallback when no other tier is earned. ClaimReward tests
 * ActualTime against each entry, merges the items of every qualifying unclaimed tier into one
 * mystery box and marks those tiers claimed. The summary methods run the same test without marking
 * anything. Tier numbers double as keys into the data's claimed flags.
 */
using DRATAVIO.ECDS2017.Gameplay.Challenges.Data;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Rewards;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Challenges/Rewards/Time tiers")]
    public class ECDS2017_TimeTiersChallengeReward : TimeBasedChallengeReward
    {
        [SerializeField]
        protected TierRewardData[] TimedRewards = null;

        [System.Serializable]
        public class TierRewardData
        {
            public int RewardTier = 0;
            public ECDS2017_ChallengeRewardItem Reward = null;
            public float RequiredTime = 0f;
        }

        public int RewardLength { get { return TimedRewards.Length; } }

        public List<ECDS2017_ChallengeRewardItem> GetRewards()
        {
            List<ECDS2017_ChallengeRewardItem> rewards = new List<ECDS2017_ChallengeRewardItem>();
            for (uint e = 0; e < RewardLength; ++e)
            {
                rewards.Add(TimedRewards[e].Reward);
            }
            return rewards;
        }

        /// <summary>
        /// The first entry with that tier wins, and null is returned when none matches. The tier-0
        /// fallbacks below rely on a tier-0 entry being configured.
        /// </summary>
        public ECDS2017_ChallengeRewardItem GetRewardByTier(int _rewardTier)
        {
            var _TierReward = TimedRewards.FirstOrDefault(t => t.RewardTier == _rewardTier);
            if (_TierReward != null)
            {
                return _TierReward.Reward;
            }
            return null;
        }

        /// <summary>
        /// Example: entries tier 0, tier 1 at 60, tier 2 at 45 and tier 3 at 30, with ActualTime
        /// 40. Tiers 1 and 2 qualify, so if both are unclaimed their items are combined and both
        /// are marked claimed; tier 3 is missed. Replaying at 40 finds both already claimed, so
        /// only the tier-0 items are granted. A time equal to RequiredTime qualifies.
        /// </summary>
        public override RewardUnlocker ClaimReward(ChallengeData _challengeData)
        {
            bool rewardFounded = false;
            ECDS2017_TimeTiersChallengeData _ecds2017ChallengeData = (ECDS2017_TimeTiersChallengeData)_challengeData;
            RewardItemMisteryBox _reward = new RewardItemMisteryBox();
            _reward.UnLockedWith = RewardItem.UnlockType.VIDEO_DOUBLE_MULTIPLIER;
            RewardUnlocker Reward = new RewardUnlocker();
            for (int i = 0; i < TimedRewards.Length; i++)
            {
                // Tier 0 is never granted or marked here, so it stays available as the fallback on
                // later runs.
                if (TimedRewards[i].RewardTier == 0) { continue; }
                if (ActualTime <= TimedRewards[i].RequiredTime && !_ecds2017ChallengeData.IsRewardClaimedByTier(TimedRewards[i].RewardTier))
                {
                    _reward.Rewards.AddRange(TimedRewards[i].Reward.GetRewards());
                    _ecds2017ChallengeData.SetRewardClaimedByTier(TimedRewards[i].RewardTier);
                    rewardFounded = true;
                }
            }
            if (!rewardFounded)
            {
                _reward.Rewards.AddRange(GetRewardByTier(0).GetRewards());
            }
            Reward.Reward = _reward;
            return Reward;
        }

        /// <summary>
        /// Returns the tier of the first entry in array order whose RequiredTime _time meets and
        /// which is unclaimed, or 0 when none does; tier 0 is not skipped here. With tier 3 at 30
        /// listed before tier 2 at 45 and _time 40, tier 3 fails and an unclaimed tier 2 is
        /// returned.
        /// </summary>
        public int NextPossibleRewardByTime(ChallengeData _challengeData, float _time)
        {
            int _possibleTier = 0;
            ECDS2017_TimeTiersChallengeData _ecds2017ChallengeData = (ECDS2017_TimeTiersChallengeData)_challengeData;
            for (int i = 0; i < TimedRewards.Length; i++)
            {
                if (_time <= TimedRewards[i].RequiredTime && !_ecds2017ChallengeData.IsRewardClaimedByTier(TimedRewards[i].RewardTier))
                {
                    _possibleTier = TimedRewards[i].RewardTier;
                    break;
                }
            }
            return _possibleTier;
        }

        /// <summary>
        /// Returns -1 when no entry has that tier.
        /// </summary>
        public float GetRequiredTimeForTier(int _rewardTier)
        {
            var _TierReward = TimedRewards.FirstOrDefault(t => t.RewardTier == _rewardTier);
            if (_TierReward != null)
            {
                return _TierReward.RequiredTime;
            }
            return -1;
        }

        /// <summary>
        /// Matches on exact float equality, so a time that differs by rounding finds nothing. The
        /// result is 0 both when nothing matches and when a tier-0 entry matches.
        /// </summary>
        public int GetTierByRequiredTime(float _requiredTime)
        {
            var _TierReward = TimedRewards.FirstOrDefault(t => t.RequiredTime == _requiredTime);
            if (_TierReward != null)
            {
                return _TierReward.RewardTier;
            }
            return 0;
        }

        public ECDS2017_RewardSummary BestPossibleRewardQuantitySummary(ChallengeData _challengeData)
        {
            // A time of 0 meets every non-negative RequiredTime, so every unclaimed non-zero tier
            // is listed as unlocked.
            return BestPossibleRewardQuantitySummaryByTime(_challengeData, 0); //By 0 to be best case possible
        }

        public ECDS2017_RewardSummary ActualRewardQuantitySummary(ChallengeData _challengeData)
        {
            return BestPossibleRewardQuantitySummaryByTime(_challengeData, ActualTime);
        }

        /// <summary>
        /// Builds the unlock map with one flag per non-zero tier, plus tier 0, which is true only
        /// when no other tier qualified. It then totals the items of the unlocked entries.
        /// Duplicate non-zero tier numbers make Dictionary.Add throw. Example: tiers 1 at 60, 2 at
        /// 45 and 3 at 30, with tier 2 claimed and _time 40, give {1:true, 2:false, 3:false,
        /// 0:false}.
        /// </summary>
        private ECDS2017_RewardSummary BestPossibleRewardQuantitySummaryByTime(ChallengeData _challengeData, float _time)
        {
            List<ECDS2017_ChallengeRewardItem> rewards = new List<ECDS2017_ChallengeRewardItem>();
            ECDS2017_RewardSummary rewardsSummary = new ECDS2017_RewardSummary();
            Dictionary<int, bool> _rewardsUnlocked = new Dictionary<int, bool>();
            bool rewardFounded = false;
            ECDS2017_TimeTiersChallengeData _ecds2017ChallengeData = (ECDS2017_TimeTiersChallengeData)_challengeData;
            for (int i = 0; i < TimedRewards.Length; i++)
            {
                if (TimedRewards[i].RewardTier == 0) { continue; }
                if (_time <= TimedRewards[i].RequiredTime && !_ecds2017ChallengeData.IsRewardClaimedByTier(TimedRewards[i].RewardTier))
                {
                    rewards.Add(TimedRewards[i].Reward);
                    rewardFounded = true;
                    _rewardsUnlocked.Add(TimedRewards[i].RewardTier, true);
                }
                else
                {
                    _rewardsUnlocked.Add(TimedRewards[i].RewardTier, false);
                }
            }
            if (!rewardFounded)
            {
                _rewardsUnlocked.Add(0, true);
                rewards.Add(GetRewardByTier(0));
            }
            else
            {
                _rewardsUnlocked.Add(0, false);
            }
            rewardsSummary.RewardsQuantity = QuantitySummaryOfGivenRewards(rewards.ToArray());
            rewardsSummary.RewardsUnlocked = _rewardsUnlocked;
            return rewardsSummary;
        }

        /// <summary>
        /// Sums quantities per item type across all items. For example, currency items of 5
        /// hard/100 soft and 10 hard/0 soft give 15 hard and 100 soft.
        /// </summary>
        private Dictionary<Common.Enums.ItemType, uint> QuantitySummaryOfGivenRewards(ECDS2017_ChallengeRewardItem[] _rewardItems)
        {
            Dictionary<Common.Enums.ItemType, uint> quantitySummary = new Dictionary<Common.Enums.ItemType, uint>();
            foreach (var item in _rewardItems)
            {
                var _itemQuantity = item.RewardsQuantity;
                foreach (var itemQantity in _itemQuantity)
                {
                    if (quantitySummary.ContainsKey(itemQantity.Key))
                    {
                        quantitySummary[itemQantity.Key] = quantitySummary[itemQantity.Key] + itemQantity.Value;
                    }
                    else
                    {
                        quantitySummary[itemQantity.Key] = itemQantity.Value;
                    }
                }
            }
            return quantitySummary;
        }

    }
}
