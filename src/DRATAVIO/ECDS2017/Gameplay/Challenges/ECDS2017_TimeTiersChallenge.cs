/*
 * Base for time-tier challenges that links the generic timed challenge to its helper, reward asset
 * and claimed-flag data through typed views of the base members. Loading runs the base load first,
 * then records the player position, calls MovePlayerToPosition(true) and resets the helper.
 * Unloading calls MovePlayerToPosition(false) before the base unload. The reward summaries and the
 * analytics mapping delegate to the reward asset and read the claimed flags held in ChallengeData.
 */
using DRATAVIO.ECDS2017.Gameplay.Challenges.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Addons;
using GameLibrary.Gameplay.Challenges.Data;
using System.Collections.Generic;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    public abstract class ECDS2017_TimeTiersChallenge : TimeBasedChallenge
    {
        [Space(10)]
        [Header("ECDS2017 Challenges Config")]
        [Space(5)]
        public CarClassType RecommendedCarType;

        #region Public Properties

        /// <summary>
        /// The explicit cast throws if ChallengeHelper is of another type, whereas the data
        /// property's as-cast yields null.
        /// </summary>
        public ECDS2017_ChallengeHelper ECDS2017_ChallengeHelper
        {
            get
            {
                return (ECDS2017_ChallengeHelper)ChallengeHelper;
            }
        }

        public ECDS2017_TimeTiersChallengeReward ECDS2017TimeTiersChallengeReward
        {
            get
            {
                return (ECDS2017_TimeTiersChallengeReward)ChallengeReward;
            }
        }

        public ECDS2017_TimeTiersChallengeData ECDS2017TimeTiersChallengeData { get { return ChallengeData as ECDS2017_TimeTiersChallengeData; } }

        #endregion //Public Properties

        public override void LoadChallenge()
        {
            base.LoadChallenge();
            // Recording comes before the move, so the helper captures where the player stood
            // before MovePlayerToPosition(true).
            ECDS2017_ChallengeHelper.RecordPlayerPosition();
            ECDS2017_ChallengeHelper.MovePlayerToPosition(true);
            ECDS2017_ChallengeHelper.ResetChallenge();
        }

        public override void StartChallenge()
        {
            base.StartChallenge();
        }

        public override void UnloadChallenge()
        {
            ECDS2017_ChallengeHelper.MovePlayerToPosition(false);
            base.UnloadChallenge();
        }

        #region Public Methods

        public ECDS2017_RewardSummary BestPossibleRewardQuantitySummary()
        {
            return ECDS2017TimeTiersChallengeReward.BestPossibleRewardQuantitySummary(ChallengeData);
        }

        public ECDS2017_RewardSummary ActualRewardQuantitySummary()
        {
            return ECDS2017TimeTiersChallengeReward.ActualRewardQuantitySummary(ChallengeData);
        }

        /// <summary>
        /// Builds four INVALID slots indexed by tier number, so keys must lie in 0 to 3, and slots
        /// missing from the map stay INVALID. A non-zero tier that is already claimed reports
        /// NOT_OBTAINED_WAS_UNLOCKED whatever its flag. Other tiers report OBTAINED_UNLOCKED or
        /// NOT_OBTAINED_UNLOCKED by flag. Example: {0:false, 1:true, 2:false} with tier 2 claimed
        /// gives [NOT_OBTAINED_UNLOCKED, OBTAINED_UNLOCKED, NOT_OBTAINED_WAS_UNLOCKED, INVALID].
        /// </summary>
        public List<ChallengeRewardResultType> AnalyticsRewardResults(Dictionary<int, bool> _rewardsUnlocked)
        {
            List<ChallengeRewardResultType> analyticsRewardResults = new List<ChallengeRewardResultType>(4);
            var result = ChallengeRewardResultType.INVALID;
            analyticsRewardResults.Add(result);//For index 0
            analyticsRewardResults.Add(result);// For index 1
            analyticsRewardResults.Add(result);//For index 2
            analyticsRewardResults.Add(result);//For index 3

            foreach (var rewardUnlocked in _rewardsUnlocked)
            {
                result = ChallengeRewardResultType.INVALID;
                // Tier 0 bypasses the claimed check and is reported purely from its flag.
                if(rewardUnlocked.Key != 0 && ECDS2017TimeTiersChallengeData.IsRewardClaimedByTier(rewardUnlocked.Key))
                {
                    result = ChallengeRewardResultType.NOT_OBTAINED_WAS_UNLOCKED;
                } else
                {
                    result = _rewardsUnlocked[rewardUnlocked.Key] ? ChallengeRewardResultType.OBTAINED_UNLOCKED : ChallengeRewardResultType.NOT_OBTAINED_UNLOCKED;
                }
                analyticsRewardResults[rewardUnlocked.Key] = result;
            }
            return analyticsRewardResults;
        }

        #endregion    // Public Methods
    }
}
