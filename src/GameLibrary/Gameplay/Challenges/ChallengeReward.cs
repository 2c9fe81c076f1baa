using GameLibrary.Gameplay.Challenges.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using UnityEngine;

namespace GameLibrary.Gameplay.Challenges
{
    /// What a challenge pays: the reward earned by the run, marked in the challenge's data.
    public abstract class ChallengeReward : ScriptableObject
    {
        public abstract RewardUnlocker ClaimReward(ChallengeData _challengeData);
    }
}
