/*
 * Checkpoint variant of the time-tier challenge. Its claimed flags are sized to the reward asset's
 * entry count when the data is created, and resized when loaded data disagrees with that count.
 */
using DRATAVIO.ECDS2017.Gameplay.Challenges.Data;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Challenges/Challenge Data/Checkpoint")]
    public sealed class ECDS2017_CheckpointChallenge : ECDS2017_TimeTiersChallenge
    {
        [Space(10)]
        [Header("Checkpoints Config")]
        [Space(5)]
        public ChallengeEvent OnCheckpointReached = new ChallengeEvent();

        /// <summary>
        /// Yields null through the as-cast if the stored data is of another type.
        /// </summary>
        public ECDS2017_CheckpointChallengeData ECDS2017CheckpointChallengeData { get { return ChallengeData as ECDS2017_CheckpointChallengeData; } }

        protected override ChallengeData CreateNewChallengeData()
        {
            ECDS2017_CheckpointChallengeData ecds2017CheckpointChallengeData = new ECDS2017_CheckpointChallengeData();
            ecds2017CheckpointChallengeData.ResetTiers(ECDS2017TimeTiersChallengeReward.RewardLength);
            return ecds2017CheckpointChallengeData;
        }

        /// <summary>
        /// Any count mismatch resets every flag. For example, with 4 reward entries and saved data
        /// holding 3, all 4 become unclaimed and earlier claims are lost.
        /// </summary>
        protected override void ValidateChallengeData()
        {
            if(ECDS2017CheckpointChallengeData.RewardsLength != ECDS2017TimeTiersChallengeReward.RewardLength)
            {
                ECDS2017CheckpointChallengeData.ResetTiers(ECDS2017TimeTiersChallengeReward.RewardLength);
            }
        }
    }
}
