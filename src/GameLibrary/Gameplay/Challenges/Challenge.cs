using System.Linq;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Challenges.Addons;
using GameLibrary.Gameplay.Challenges.Data;
using GameLibrary.Gameplay.Challenges.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using UnityEngine;

namespace GameLibrary.Gameplay.Challenges
{
    /// A challenge asset: its name, category, reward and UI. Its helper in the scene runs it; its data is kept in
    /// the current user's save under its name.
    public abstract class Challenge : ScriptableObject
    {
        public string ChallengeName;
        public ChallengeType ChallengeCategory;
        public ChallengeReward ChallengeReward;
        public ChallengeUIData ChallengeUIData;

        public ChallengeHelper ChallengeHelper { get; private set; }

        public ChallengeData ChallengeData
        {
            get
            {
                IBackendAddon addon = GameApp.IsInstanceValid ? GameApp.Instance.GetAddon<IBackendAddon>(ChallengesBackendAddon.ADDON_TOKEN) : null;
                ChallengesAddonUserData userData = addon != null ? addon.GetAddonUserData() as ChallengesAddonUserData : null;
                return userData != null ? userData.GetChallengeData(ChallengeName, CreateNewChallengeData) : null;
            }
        }

        protected abstract ChallengeData CreateNewChallengeData();

        /// Mends saved data that no longer fits the asset.
        protected virtual void ValidateChallengeData()
        {
        }

        public virtual void LoadChallenge()
        {
            ValidateChallengeData();
            ChallengeHelper = FindObjectsOfType<ChallengeHelper>().FirstOrDefault(_helper => _helper.Challenge == this);
            ChallengeHelper.Initialize();
        }

        public virtual void StartChallenge()
        {
        }

        public virtual void EndChallenge()
        {
        }

        public virtual void UnloadChallenge()
        {
        }

        /// The reward of the run that has ended; its tiers are marked in the challenge's data.
        public RewardUnlocker GiveReward()
        {
            return ChallengeReward.ClaimReward(ChallengeData);
        }
    }
}
