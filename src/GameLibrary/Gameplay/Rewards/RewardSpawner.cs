using System;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;

namespace GameLibrary.Gameplay.Rewards
{
    /// The game's rules for the rewards in the world: which boxes spawn where, the gacha crates, their looks and the
    /// daily video limit. The reward addon asks it; the game's asset overrides it.
    public abstract class RewardSpawner : ScriptableObject
    {
        public abstract GameObject SelectPrefab(RewardItem _rewardItem);
        public abstract Sprite[] SelectSprite(RewardItem _rewardItem);

        /// Adds the missing gacha crates to the user data; returns their ids.
        public abstract int[] CheckAndCreateGacha(RewardAddonUserData _userAddonData, DateTime _currentTime);

        /// The spawn points among _spawnIds that are no longer used.
        public abstract int[] CheckIfSpawnPointIsDeprecated(int[] _spawnIds);

        /// Puts new rewards in the world (not at _spawnId2Skip); returns the spawn points that got one.
        public abstract int[] CheckAndCreateReward(int _spawnId2Skip, RewardAddonUserData _userAddonData);

        public abstract int GetDailyVideoCountLimit();
        public abstract TimeSpan GetDailyVideoRefreshTime();
    }
}
