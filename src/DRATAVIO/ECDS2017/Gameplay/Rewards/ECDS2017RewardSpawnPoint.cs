using DRATAVIO.ECDS2017.Analytics.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Gameplay.Challenges.Addons;
using GameLibrary.Gameplay.Rewards;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Rewards
{
    /// A reward box in free roam (the spawner's box prefabs): the car picks it up by driving into it, the pickup is
    /// sent to analytics (in a challenge or in free roam), and it goes.
    public sealed class ECDS2017RewardSpawnPoint : RewardSpawnPoint
    {
        protected override void OnPickUp()
        {
            ChallengesBackendAddon challenges = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(ChallengesBackendAddon.ADDON_TOKEN) as ChallengesBackendAddon;
            new ItemCollectedAnalyticsAction(this, challenges != null && challenges.ChallengesMgr.IsAnyChallengeActive).Send();
            Destroy(gameObject);
        }
    }
}
