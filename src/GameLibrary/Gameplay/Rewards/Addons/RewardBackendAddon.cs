/*
 * Keeps the game's rewards in step with the current user, the scene and the online time.
 * Initialisation subscribes to the app's new-game and game-loaded events and to the time addon's
 * time-received event. Each new or loaded game fetches the user's reward data, checks it, destroys
 * the old world objects and has the spawner create rewards. Scene spawn point groups register to
 * get reward objects instantiated at their points. Picking, unlocking and time ticks all work on
 * the same user data, and a save is requested when a tick changes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Addons.Config;
using UnityEngine;

namespace GameLibrary.Gameplay.Rewards.Addons
{
    /// The rewards: keeps the user's reward data in shape, has the spawner put rewards in the world and hands them to
    /// the spawn point groups in the scene, moves picked rewards into the inventory, starts their unlocking and ticks
    /// the unlockers, the gacha crates and the daily video limit with the online time.
    public sealed class RewardBackendAddon : BackendAddon
    {
        /// <summary>
        /// ADDON token
        /// </summary>
        public static string ADDON_TOKEN = "Reward";

        /// <summary>
        /// Kept from initialisation so deinitialisation can remove the listeners it added.
        /// </summary>
        private GameApp m_theApp;
        /// <summary>
        /// Null until a game starts or loads; every public entry point and PlaceWorldRewards return
        /// early while it is null.
        /// </summary>
        private RewardAddonUserData m_userData;
        /// <summary>
        /// Null when the app has no time addon of that type; Now then falls back to device time and
        /// no tick ever arrives.
        /// </summary>
        private TimeManagerBackendAddon m_timeAddon;
        private readonly List<SpawnPointGroup> m_spawnPointGroups = new List<SpawnPointGroup>();
        /// <summary>
        /// Spawn point id to the reward object instantiated there. A key being present is what
        /// marks a point as already placed, so PlaceWorldRewards never instantiates twice for one
        /// id.
        /// </summary>
        private readonly Dictionary<int, RewardSpawnPoint> m_worldRewards = new Dictionary<int, RewardSpawnPoint>();

        public RewardBackendAddon(RewardBackendAddonConfig _config) : base(_config)
        {
            // Registers the user data type at construction, before InitializeImpl runs.
            PlugableUserData.RegisterAddonUserData(typeof(RewardAddonUserData));
        }

        protected override string AddonName => ADDON_TOKEN;

        private RewardBackendAddonConfig Config => (RewardBackendAddonConfig)AddonConfig;

        /// The online time once the time addon received one, the device's UTC time before.
        private DateTime Now => m_timeAddon != null && m_timeAddon.HasReceivedTime ? m_timeAddon.LastReceivedServerTime : DateTime.UtcNow;

        public override AddonData CreateAddonData()
        {
            return new RewardBackendAddonData();
        }

        #region Addon
        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            yield return null;

            m_theApp = _theApp;
            _theApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
            _theApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
            // The `as` cast gives null when the addon under that token is not a
            // TimeManagerBackendAddon, and the null checks below then skip the subscription.
            m_timeAddon = _theApp.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;
            if (m_timeAddon != null)
            {
                ((TimeManagerBackendAddonConfig)m_timeAddon.AddonConfig).OnTimeReceivedEvent.AddListener(OnTimeReceivedEventHandler);
            }

            // Reports itself initialised only with a spawner in the config, since spawning,
            // placing and the video limit all call Config.SpawnManager.
            IsInitialized = Config.SpawnManager != null;
        }

        protected override void DeinitializedImpl()
        {
            m_theApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
            m_theApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
            if (m_timeAddon != null)
            {
                ((TimeManagerBackendAddonConfig)m_timeAddon.AddonConfig).OnTimeReceivedEvent.RemoveListener(OnTimeReceivedEventHandler);
            }
            m_timeAddon = null;
            m_userData = null;
            m_spawnPointGroups.Clear();
            m_worldRewards.Clear();
        }
        #endregion Addon

        #region Public Methods
        /// <summary>
        /// Registering the same group twice does nothing; a new group gets its rewards placed at
        /// once if a game is running.
        /// </summary>
        public void RegisterSpawnPointGroup(SpawnPointGroup _group)
        {
            if (!m_spawnPointGroups.Contains(_group))
            {
                m_spawnPointGroups.Add(_group);
                PlaceWorldRewards();
            }
        }

        /// <summary>
        /// Destroys only the objects at this group's points and drops their entries, so registering
        /// the group again places fresh objects.
        /// </summary>
        public void UnregisterSpawnPointGroup(SpawnPointGroup _group)
        {
            m_spawnPointGroups.Remove(_group);
            foreach (SpawnPoint point in _group.SpawnPoints.Where(_p => m_worldRewards.ContainsKey(_p.Id)))
            {
                // A Unity object destroyed elsewhere compares equal to null, so it is not
                // destroyed a second time; its entry is still removed.
                if (m_worldRewards[point.Id] != null)
                {
                    UnityEngine.Object.Destroy(m_worldRewards[point.Id].gameObject);
                }
                m_worldRewards.Remove(point.Id);
            }
        }

        /// A reward picked in the world goes to a free inventory slot, if any; the world gets new rewards.
        public bool AddReward2InventoryFromWorld(int _spawnPointId, RewardItem _item)
        {
            // The count limit is checked before the user data is asked, so a full inventory leaves
            // the user data untouched.
            if (m_userData == null || m_userData.CurrentRewardCount >= Config.MaxAllowedQueueAndUnlocks || !m_userData.AddReward2InventoryFromWorld(_spawnPointId, _item))
            {
                return false;
            }

            // Drops the tracking entry so the point counts as free; this method does not destroy
            // the object itself.
            m_worldRewards.Remove(_spawnPointId);
            Config.OnPickUpEvent.Invoke();
            // Passes the picked point as the one to skip, so the spawner does not refill that same
            // point in this call.
            CreateWorldRewards(_spawnPointId);
            return true;
        }

        /// Starts unlocking an inventory reward in a free unlock slot, from the online time.
        public bool Start2UnlockFromInventory(RewardItem _rewardItem)
        {
            if (m_userData == null || !m_userData.Start2UnlockFromInventory(_rewardItem, Now))
            {
                return false;
            }

            Config.OnStartUnlockEvent.Invoke();
            return true;
        }

        /// A gacha crate was claimed: a new one takes its place.
        public void NotifyCachaConsumed()
        {
            if (m_userData != null)
            {
                Config.SpawnManager.CheckAndCreateGacha(m_userData, Now);
            }
        }
        #endregion Public Methods

        #region Private Methods
        private void OnGameNewEventHandler()
        {
            // Runs for both new and loaded games; the integrity check takes the configured slot
            // counts and the spawner before any spawning.
            m_userData = m_theApp.UserMgr.GetCurrentUser.GetAddonData(ADDON_TOKEN) as RewardAddonUserData;
            m_userData.CheckIntegrity(Config.AvailableQueueSlots, Config.AvailableUnlockSlots, Config.SpawnManager);
            // Destroys objects left from the previous game, skipping ones Unity already destroyed,
            // before the map is cleared.
            foreach (RewardSpawnPoint box in m_worldRewards.Values.Where(_box => _box != null))
            {
                UnityEngine.Object.Destroy(box.gameObject);
            }
            m_worldRewards.Clear();
            // CreateWorldRewards returns early while tweaks are not loaded and then places
            // nothing, so the extra PlaceWorldRewards below still places the rewards already saved
            // in the user data.
            CreateWorldRewards(-1);
            PlaceWorldRewards();
        }

        private void OnGameLoadedEventHandler(bool _success)
        {
            if (_success)
            {
                // A failed load keeps the previous user data and world objects.
                OnGameNewEventHandler();
            }
        }

        private void OnTimeReceivedEventHandler(bool _isUpdated, DateTime _time)
        {
            // Ticks that arrive before a game starts or before tweaks are loaded are ignored
            // entirely.
            if (m_userData == null || !TweaksAreLoaded())
            {
                return;
            }

            // Rewards are also spawned on every tick, so points freed by picking refill over time.
            bool changed = CreateWorldRewards(-1);
            if (m_userData.TickRewardUnlockers(_isUpdated, _time))
            {
                Config.OnEndUnlockEvent.Invoke();
                changed = true;
            }
            if (m_userData.TickGachaUnlockers(_isUpdated, _time))
            {
                Config.OnGachaExpiredEvent.Invoke();
                changed = true;
            }
            // The video limit is ticked on every accepted tick but is left out of changed, so on
            // its own it never triggers a save.
            m_userData.TickVideoLimitTime(_time, Config.SpawnManager.GetDailyVideoRefreshTime(), Config.SpawnManager.GetDailyVideoCountLimit());

            if (changed)
            {
                m_theApp.RequestSaveGame();
            }
        }

        /// The spawner's new gacha crates and world rewards (none at _spawnId2Skip), placed in the registered groups.
        private bool CreateWorldRewards(int _spawnId2Skip)
        {
            if (!TweaksAreLoaded())
            {
                return false;
            }

            // Both spawner calls must return arrays, even empty ones, because Length is read.
            // Example: 0 gachas and 2 rewards give 0 + 2 > 0, so true.
            int gachas = Config.SpawnManager.CheckAndCreateGacha(m_userData, Now).Length;
            int[] created = Config.SpawnManager.CheckAndCreateReward(_spawnId2Skip, m_userData);
            PlaceWorldRewards();
            return gachas + created.Length > 0;
        }

        /// Each world reward that has a spawn point in a registered group and no object yet gets one there.
        private void PlaceWorldRewards()
        {
            if (m_userData == null)
            {
                return;
            }

            foreach (SpawnPointGroup group in m_spawnPointGroups)
            {
                // Only points whose id has a world reward in the user data and no tracked object
                // yet.
                foreach (SpawnPoint point in group.SpawnPoints.Where(_p => m_userData.WorldHaveRewardForSpawnPoint(_p.Id) && !m_worldRewards.ContainsKey(_p.Id)))
                {
                    RewardItem item = m_userData.GetWorldRewardForSpawnPoint(point.Id);
                    GameObject prefab = Config.SpawnManager.SelectPrefab(item);
                    // With no prefab, the point stays unplaced and has no entry, so every later
                    // call tries it again.
                    if (prefab != null)
                    {
                        // Instantiated at the point's pose under the group's transform, so the
                        // group's own hierarchy holds it.
                        GameObject box = UnityEngine.Object.Instantiate(prefab, point.Position, point.Rotation, group.transform);
                        m_worldRewards[point.Id] = box.GetComponent<RewardSpawnPoint>();
                        m_worldRewards[point.Id].SetRewardItem(point.Id, item, Config.SpawnManager.SelectSprite(item));
                    }
                }
            }
        }

        private bool TweaksAreLoaded()
        {
            // Looked up on every call; true only when the tweaks addon exists and its Data is set.
            TweaksBackendAddon tweaks = m_theApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            return tweaks != null && tweaks.Data != null;
        }
        #endregion Private Methods
    }
}
