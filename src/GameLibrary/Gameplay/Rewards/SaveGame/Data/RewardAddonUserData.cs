/*
 * Persisted per-user reward state. It holds rewards placed at world spawn points keyed by
 * spawn-point id, a slot list for the inventory and one for unlockers, gacha unlockers, pending
 * claims, named cooldowns and a daily video allowance. In both slot lists a null entry means an
 * empty slot. Rewards move from the world into an inventory slot, then into an unlock slot as a
 * timed RewardUnlocker, then are claimed. Most of these steps request a save through the GameApp
 * singleton. CheckIntegrity pads the slot lists to the configured counts; until it runs, the
 * slot-based methods find no slots to fill.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.SaveGame;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Config;

namespace GameLibrary.Gameplay.Rewards.SaveGame.Data
{
    [DataClass("Reward USER", Version = 1)]
    public class RewardAddonUserData : AddonUserData
    {
        #region Data Classes
        /// <summary>
        /// Pairs a reward with the double flag, and Claim forwards that flag to the reward's own
        /// Claim.
        /// </summary>
        [DataClass("Pending 2 Claim Reward")]
        public class Pending2ClaimReward : DataContainer
        {
            [Data("Is Double Reward")]
            public bool IsDoubleReward;
            [Child("Reward")]
            public RewardItem Reward;

            public bool Claim()
            {
                return Reward.Claim(IsDoubleReward);
            }
        }
        #endregion Data Classes

        #region Data
        [Data("First Spawn Is Done")]
        public bool FirstSpawnIsDone;

        [Child("Gacha Rewards")]
        protected List<GachaUnlocker> m_gachaInventory;
        [Child("In World Rewards")]
        protected Dictionary<int, RewardItem> m_inWorldRewardItems;
        [Child("Reward Inventory")]
        protected List<RewardItem> m_rewardInventory;
        [Child("Unlock Slots")]
        protected List<RewardUnlocker> m_unlockSlots;
        [Child("Pending Claim Reward")]
        protected List<Pending2ClaimReward> m_pendingClaimRewards;
        [Child("Cooldows")]
        protected Dictionary<string, DateTime> m_cooldows;

        [Data("Daily Videos Date", Version = 1)]
        protected DateTime m_dailyVideoDate;
        [Data("Daily Videos Count", Version = 1)]
        protected int m_dailyVideoCount;
        #endregion Data

        #region Public Properties
        public string AddonType { get { return RewardBackendAddon.ADDON_TOKEN; } }
        /// <summary>
        /// The keys are ids of spawn points whose reward has not yet been picked up.
        /// </summary>
        public int[] WorldSpawnPointsWithRewards { get { return m_inWorldRewardItems.Keys.ToArray(); } }
        public GachaUnlocker[] GachaInventory { get { return m_gachaInventory.ToArray(); } }
        public RewardItem[] RewardInventorySlots { get { return m_rewardInventory.ToArray(); } }
        public RewardUnlocker[] RewardUnlockerSlots { get { return m_unlockSlots.ToArray(); } }

        public bool CanUseDailyVideo { get { return m_dailyVideoCount > 0; } }
        public int Pending2ClaimRewardCount { get { return m_pendingClaimRewards.Count; } }
        /// <summary>
        /// Counts occupied slots only, because empty slots stay in the list as null placeholders.
        /// </summary>
        public int PendingRewardCount { get { return m_rewardInventory.Count(_item => _item != null); } }
        public int ProcessingUnlockCount { get { return m_unlockSlots.Count(_item => _item != null); } }
        public int CurrentRewardCount { get { return PendingRewardCount + ProcessingUnlockCount; } }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Stores an absolute UTC finish time and overwrites any earlier value for the key. For
        /// example, 60 seconds requested at 12:00:00 stores 12:01:00.
        /// </summary>
        public void SetCooldown(string _key, int _cooldownInSeconds)
        {
            DateTime completeTime = DateTime.UtcNow.AddSeconds(_cooldownInSeconds);

            if (m_cooldows.ContainsKey(_key))
            {
                m_cooldows[_key] = completeTime;
            }
            else
            {
                m_cooldows.Add(_key, completeTime);
            }
        }
        public bool ConsumeDailyVideo()
        {
            if(m_dailyVideoCount > 0)
            {
                m_dailyVideoCount--;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the seconds left, or 0 for an unknown key. The value goes negative once the
        /// cooldown has passed: with 12:01:00 stored, it gives 30 at 12:00:30 and -10 at 12:01:10.
        /// </summary>
        public double GetCooldown(string _key)
        {
            if (m_cooldows.ContainsKey(_key))
            {
                return (m_cooldows[_key] - DateTime.UtcNow).TotalSeconds;
            }
            return 0.0;
        }

        /// <summary>
        /// Grows both slot lists with nulls up to the given counts, drops world rewards whose spawn
        /// points the spawner reports as deprecated, then shrinks the inventory list if it is too
        /// long. The unlock list is only grown, never shrunk.
        /// </summary>
        public void CheckIntegrity(int _availableQueueSlots, int _availableUnlockSlots, RewardSpawner _rewardSpawner)
        {
            // Checks inventory and unlock slots
            while (m_rewardInventory.Count < _availableQueueSlots)
            {
                m_rewardInventory.Add(null);
            }

            while (m_unlockSlots.Count < _availableUnlockSlots)
            {
                m_unlockSlots.Add(null);
            }

            // Remove deprecated world rewards.
            int[] deprecatedSPIdList = _rewardSpawner.CheckIfSpawnPointIsDeprecated(m_inWorldRewardItems.Keys.ToArray());
            for (int i = 0; i < deprecatedSPIdList.Length; i++)
            {
                m_inWorldRewardItems.Remove(deprecatedSPIdList[i]);
            }
            // Free empty slots if there is too many slots
            {
                // While the list is over the limit, this removes nulls wherever they appear and
                // any reward at an index at or past the limit. With a limit of 2 and [A, null, B,
                // C], the null goes first, giving [A, B, C]. Then C at index 2 is removed, giving
                // [A, B].
                int index = 0;
                while (m_rewardInventory.Count > _availableQueueSlots && index < m_rewardInventory.Count)
                {
                    if (m_rewardInventory[index] == null)
                    {
                        m_rewardInventory.RemoveAt(index);
                    }
                    else if (index >= _availableQueueSlots)
                    {
                        m_rewardInventory.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }
            }
        }

        public void AddPending2ClaimReward(RewardItem _reward, bool _isDoubleClaim)
        {
            // No duplicate check, so the same reward can be queued more than once.
            m_pendingClaimRewards.Add(new Pending2ClaimReward() { IsDoubleReward = _isDoubleClaim, Reward = _reward });
        }
        public bool HasPending2ClaimReward(RewardItem _reward)
        {
            return m_pendingClaimRewards.FirstOrDefault(_item => _item.Reward == _reward) != null;
        }
        public void RemovePending2ClaimReward(RewardItem _reward)
        {
            // Only the first entry matching the reward is removed.
            Pending2ClaimReward item = m_pendingClaimRewards.FirstOrDefault(_item => _item.Reward == _reward);

            if (item != null)
            {
                m_pendingClaimRewards.Remove(item);
            }
        }

        /// <summary>
        /// Returns false and keeps the existing entry when the spawn point already holds a reward.
        /// </summary>
        public bool AddWorldRewardForSpawnPoint(int _spawnPointId, RewardItem _rewardItem)
        {
            if (!WorldHaveRewardForSpawnPoint(_spawnPointId))
            {
                m_inWorldRewardItems.Add(_spawnPointId, _rewardItem);
                return true;
            }

            return false;
        }
        public bool WorldHaveRewardForSpawnPoint(int _spawnPointId)
        {
            return m_inWorldRewardItems.ContainsKey(_spawnPointId);
        }
        public RewardItem GetWorldRewardForSpawnPoint(int _spawnPointId)
        {
            if(WorldHaveRewardForSpawnPoint(_spawnPointId))
            {
                return m_inWorldRewardItems[_spawnPointId];
            }
            return null;
        }

        /// <summary>
        /// Private. It is used as the final condition of the inventory search, so a world entry is
        /// removed only once a free slot has been found.
        /// </summary>
        private bool RemoveWorldRewardForSpawnPoint(int _spawnPointId)
        {
            if(WorldHaveRewardForSpawnPoint(_spawnPointId))
            {
                m_inWorldRewardItems.Remove(_spawnPointId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allows at most one unlocker per reward and starts it unlocking at _startTime as soon as
        /// it is added.
        /// </summary>
        public bool AddGachaToInventory(int _userIdData, RewardItem _rewardItem, DateTime _startTime)
        {
            if(!HasGachaReward(_rewardItem))
            {
                GachaUnlocker gacha = new GachaUnlocker() { UserIdData = _userIdData };
                gacha.SetRewardAndStartUnlock(_rewardItem, _startTime, 0);

                m_gachaInventory.Add(gacha);

                return true;
            }
            return false;
        }
        public bool HasGachaReward(RewardItem _rewardItem)
        {
            return m_gachaInventory.FindIndex(_iter => _iter.Reward == _rewardItem) >= 0;
        }
        public bool ClaimGachaFromUnlocker(GachaUnlocker _unlocker)
        {
            int index = m_gachaInventory.FindIndex(_iter => _iter == _unlocker);
            return index >= 0 && ClaimGachaReward(index);
        }
        /// <summary>
        /// A failed Claim leaves the unlocker in place. A successful one removes it, notifies the
        /// addon and requests a save.
        /// </summary>
        public bool ClaimGachaReward(int _index)
        {
            if (_index < 0 || _index >= m_gachaInventory.Count)
            {
                return false;
            }

            GachaUnlocker gacha = m_gachaInventory[_index];
            if (gacha != null && gacha.Claim())
            {
                m_gachaInventory.RemoveAt(_index);
                RewardBackendAddon addon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;
                addon.NotifyCachaConsumed();
                Singleton<GameApp>.Instance.RequestSaveGame(null);
                return true;
            }

            return false;
        }

        public RewardItem GetRewardFromInventoryAt(int _index)
        {
            if (_index < 0 || _index >= m_rewardInventory.Count)
            {
                return null;
            }

            return m_rewardInventory[_index];
        }
        public RewardUnlocker GetRewardUnlockerAt(int _index)
        {
            if (_index < 0 || _index >= m_unlockSlots.Count)
            {
                return null;
            }
            return m_unlockSlots[_index];
        }

        public bool AddReward2InventoryFromWorld(int _spawnPointId, RewardItem _item)
        {
            // Inventory slots whose reward is in an unlock slot are nulled but still recorded as
            // the unlocker's SourceInventorySlot, so they stay reserved. The query is lazy and
            // runs again for each Contains call.
            IEnumerable<int> reservedInventorySlots =
                m_unlockSlots
                .FindAll(_r => _r != null)
                .Select(_r => _r.SourceInventorySlot);

            // Picks the first slot that is empty and not reserved. With inventory [A, null, null]
            // and an unlocker from slot 1, the reward goes to slot 2. It returns false if there is
            // no such slot or the spawn point has no world reward. The stored item is _item, not
            // the dictionary value.
            for (int i = 0; i < m_rewardInventory.Count; i++)
            {
                if (m_rewardInventory[i] == null && !reservedInventorySlots.Contains(i) && RemoveWorldRewardForSpawnPoint(_spawnPointId))
                {
                    m_rewardInventory[i] = _item;
                    Singleton<GameApp>.Instance.RequestSaveGame(null);
                    return true;
                }
            }

            return false;
        }
        public bool DropRewardFromInventory(RewardItem _reward)
        {
            int index = m_rewardInventory.FindIndex(_iter => _iter == _reward);
            return index >= 0 && DropRewardFromInventoryAt(index);
        }
        public bool DropRewardFromInventoryAt(int _index)
        {
            // Clears the slot to null instead of removing it, so the positions of the other slots
            // stay the same.
            if (m_rewardInventory[_index] != null)
            {
                m_rewardInventory[_index] = null;
                Singleton<GameApp>.Instance.RequestSaveGame(null);

                return true;
            }

            return false;
        }

        public bool ClaimRewardFromUnlocker(RewardUnlocker _unlocker)
        {
            int index = m_unlockSlots.FindIndex(_iter => _iter == _unlocker);
            return index >= 0 && ClaimRewardFromUnlockerAt(index);
        }
        public bool ClaimRewardFromUnlockerAt(int _index)
        {
            if (_index < 0 || _index >= m_unlockSlots.Count)
            {
                return false;
            }

            RewardUnlocker unlocker = m_unlockSlots[_index];
            // Nulling the unlock slot also frees the inventory slot it had reserved. After saving,
            // the config's OnClaimUnlockEvent is raised.
            if (unlocker != null && unlocker.Claim())
            {
                m_unlockSlots[_index] = null;
                GameApp app = Singleton<GameApp>.Instance;
                app.RequestSaveGame(null);
                RewardBackendAddon addon = (RewardBackendAddon)app.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN);
                (addon.AddonConfig as RewardBackendAddonConfig).OnClaimUnlockEvent.Invoke();

                return true;
            }

            return false;
        }

        public bool Start2UnlockFromInventory(RewardItem _rewardItem, DateTime _startTime)
        {
            int index = m_rewardInventory.FindIndex(_iter => _iter == _rewardItem);
            return index >= 0 && Start2UnlockFromInventory(index, _startTime);
        }
        /// <summary>
        /// Tries the empty unlock slots in order and stops at the first one that accepts the move.
        /// </summary>
        public bool Start2UnlockFromInventory(int _index, DateTime _startTime)
        {
            // Search the first available slots
            for (int i = 0; i < m_unlockSlots.Count; i++)
            {
                if (m_unlockSlots[i] == null && Start2UnlockFromInventory(_index, i, _startTime))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Checks both indices and their occupancy before moving anything. The unlocker records the
        /// source inventory slot, which keeps that slot reserved until the claim.
        /// </summary>
        public bool Start2UnlockFromInventory(int _inventorySlotIndex, int _unlockSlotIndex, DateTime _startTime)
        {
            if (_inventorySlotIndex < 0 || _inventorySlotIndex >= m_rewardInventory.Count)
            {
                return false;
            }

            if (m_rewardInventory[_inventorySlotIndex] == null)
            {
                return false;
            }

            if (_unlockSlotIndex < 0 || _unlockSlotIndex >= m_unlockSlots.Count)
            {
                return false;
            }

            if (m_unlockSlots[_unlockSlotIndex] != null)
            {
                return false;
            }

            RewardUnlocker unlocker = new RewardUnlocker();
            unlocker.SetRewardAndStartUnlock(m_rewardInventory[_inventorySlotIndex], _startTime, _inventorySlotIndex);
            m_rewardInventory[_inventorySlotIndex] = null;
            m_unlockSlots[_unlockSlotIndex] = unlocker;

            Singleton<GameApp>.Instance.RequestSaveGame(null);

            return true;
        }

        /// <summary>
        /// Every non-null unlocker is ticked, even after one reports a change. The result is true
        /// if any of them changed.
        /// </summary>
        internal bool TickRewardUnlockers(bool _isValid4Claim, DateTime _currentTime)
        {
            bool isUpdated = false;
           foreach (RewardUnlocker unlocker in m_unlockSlots.Where(_iter => _iter != null))
            {
                if (unlocker.Tick(_isValid4Claim, _currentTime))
                {
                    isUpdated = true;
                }
            }

            return isUpdated;
        }
        internal bool TickGachaUnlockers(bool _isValid4Claim, DateTime _currentTime)
        {
            bool isUpdated = false;
            foreach (GachaUnlocker gacha in m_gachaInventory.Where(_iter => _iter != null))
            {
                if (gacha.Tick(_isValid4Claim, _currentTime))
                {
                    isUpdated = true;
                }
            }
            return isUpdated;
        }

        /// <summary>
        /// The count is reset only when the time since the last reset is strictly greater than the
        /// threshold. With a 24h threshold and the last reset at 08:00, a tick at 09:00 the next
        /// day (25h later) resets it, but one at exactly 08:00 does not. If the date holds
        /// DateTime.MinValue, the first tick resets.
        /// </summary>
        internal void TickVideoLimitTime(DateTime _currentTime, TimeSpan _refreshThreshold, int _newDailyVideoCount)
        {
            if((_currentTime - m_dailyVideoDate) > _refreshThreshold)
            {
                m_dailyVideoDate = _currentTime;
                m_dailyVideoCount = _newDailyVideoCount;
            }
        }
        #endregion Public Methods
    }
}
