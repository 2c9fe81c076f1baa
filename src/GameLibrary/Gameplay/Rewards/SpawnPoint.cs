/*
 * SpawnPoint is a ScriptableObject asset holding an id, a position and a rotation. SpawnPointGroup
 * is a scene component that lists such assets. While the group is enabled it is registered with
 * the reward backend addon, and it unregisters when disabled, so the addon tracks only enabled
 * groups. Both steps do nothing when the GameApp singleton is not valid or the addon lookup does
 * not yield a RewardBackendAddon.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Gameplay.Rewards.Addons;
using System;
using UnityEngine;

namespace GameLibrary.Gameplay.Rewards
{
	[Serializable]
	public sealed class SpawnPoint: ScriptableObject
	{
		#region Public Fields
		public int Id;
		public Vector3 Position = Vector3.zero;
		public Quaternion Rotation = Quaternion.identity;
		#endregion Public Fields
	}

    public class SpawnPointGroup : MonoBehaviour
    {
        #region Public Fields
        public SpawnPoint[] SpawnPoints;
        #endregion Public Fields

        #region MonoBehaviour
        private void OnEnable()
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                RewardBackendAddon addon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;
                if (addon != null)
                {
                    addon.RegisterSpawnPointGroup(this);
                }
            }
        }
        /// <summary>
        /// Uses the same guards as OnEnable, so if the app is no longer valid when the group is
        /// disabled, no unregister call is made.
        /// </summary>
        private void OnDisable()
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                RewardBackendAddon addon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;
                if (addon != null)
                {
                    addon.UnregisterSpawnPointGroup(this);
                }
            }
        }
        #endregion MonoBehaviour
    }
}
