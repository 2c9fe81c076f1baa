/*
 * Base behaviour for a pickup in the world. SetRewardItem arms it with a spawn-point id, a reward
 * and sprites. When a collider tagged "Player" enters the sphere trigger, it asks the reward
 * backend addon to move the reward into the inventory. Only if that succeeds does it clear the
 * reward, run the subclass OnPickUp hook, raise OnPickUpEvent, request a save and disarm itself. A
 * failed transfer leaves it armed, so the same player can retry by re-entering.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Gameplay.Rewards.Addons.Data;

namespace GameLibrary.Gameplay.Rewards
{
    [RequireComponent(typeof(SphereCollider))]
    public abstract class RewardSpawnPoint: MonoBehaviour
    {
        #region IDE Event
        [Serializable]
        public class PickUpEvent : UnityEvent { }
        #endregion IDE Event

        #region Public Fields
        public PickUpEvent OnPickUpEvent = new PickUpEvent();
        #endregion Public Fields

        #region Public Properties
        public Sprite[] GetSprites { get { return m_sprites; } }
        public int Id { get { return m_spawnPointId; } }
        #endregion Public Properties

        #region MonoBehaviour
        protected virtual void Awake()
        {
            // Cached so the trigger can check whether the collider is enabled; disabling the
            // collider blocks pickups without clearing the reward.
            m_col = GetComponent<SphereCollider>();
        }
        #endregion MonoBehaviour

        #region Public Methods
        public void SetRewardItem(int _spawnPointId, RewardItem _item, Sprite[] _sprites)
        {
            m_spawnPointId = _spawnPointId;
            m_rewardItem = _item;
            m_sprites = _sprites;
            // Re-arms the point even after an earlier pickup set m_isActive to false, so a spawner
            // can reuse the same component for a new reward.
            m_isActive = true;
        }
        #endregion Public Methods

        #region Private Fields
        private int m_spawnPointId;
        private RewardItem m_rewardItem;
        private Sprite[] m_sprites;
        private bool m_isActive = true;
        private SphereCollider m_col;
        #endregion Private Fields

        #region Private Methods
        private void OnTriggerEnter(Collider _other)
        {
            // Every condition must hold. A null reward, a missing GameApp, a disabled collider or
            // a non-Player tag all make the enter event do nothing.
            if (m_isActive && m_rewardItem != null && Singleton<GameApp>.IsInstanceValid && m_col.enabled && _other.gameObject.tag == "Player")
            {
                GameApp app = Singleton<GameApp>.Instance;
                RewardBackendAddon addon = app.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;

                if (addon != null && addon.AddReward2InventoryFromWorld(m_spawnPointId, m_rewardItem))
                {
                    // The reward is cleared before the hooks run, so any re-entry during or after
                    // them fails the null check.
                    m_rewardItem = null;
                    OnPickUp();
                    OnPickUpEvent.Invoke();
                    app.RequestSaveGame(null);
                    m_isActive = false;
                }
            }
        }
        /// <summary>
        /// Called only after the backend accepted the reward and before OnPickUpEvent listeners
        /// run.
        /// </summary>
        protected abstract void OnPickUp();
        #endregion Private Methods
    }
}
