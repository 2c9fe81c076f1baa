/*
 * Shows a badge with the current user's pending reward count. OnEnable subscribes to the reward
 * addon's pick-up and start-unlock events, fetches the user's reward data and refreshes once. Both
 * events lead to the same refresh, which hides the badge root when nothing is pending. OnDisable
 * clears the data and removes both listeners.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;
using TMPro;

using ERROR = GameLibrary.Core.Logging.DebugLogManager;

namespace DRATAVIO.ECDS2017.UI.Windows {

	public class RewardQueueCounter : MonoBehaviour {

		public GameObject NotificationRoot;
		public TMP_Text NotificationLabel;

		private RewardBackendAddonConfig m_theRewardAddonConfig;
		private RewardAddonUserData m_theRewardUserData;

		private void OnEnable() {
			GameApp _app = Singleton<GameApp>.Instance;
			RewardBackendAddon _addon = _app.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;
			if(_addon != null) {
				this.m_theRewardAddonConfig = _addon.AddonConfig as RewardBackendAddonConfig;
				if(this.m_theRewardAddonConfig != null) {
					this.m_theRewardAddonConfig.OnPickUpEvent.AddListener(this.OnPickUpEventHandler);
					this.m_theRewardAddonConfig.OnStartUnlockEvent.AddListener(this.OnStartUnlockEventHandler);
				}
			}
			this.m_theRewardUserData = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;
			// The initial refresh makes the badge correct before any event fires.
			this.OnPickUpEventHandler();
		}

		private void OnDisable() {
			this.m_theRewardUserData = null;
			// If the config was never found, no listeners were added, so there is nothing to
			// remove.
			if(this.m_theRewardAddonConfig == null) { return; }
			this.m_theRewardAddonConfig.OnStartUnlockEvent.RemoveListener(this.OnStartUnlockEventHandler);
			this.m_theRewardAddonConfig.OnPickUpEvent.RemoveListener(this.OnPickUpEventHandler);
			this.m_theRewardAddonConfig = null;
		}

		private void OnPickUpEventHandler() {
			// Without user data or a label the refresh is skipped, leaving the badge as it was.
			if(this.m_theRewardUserData == null || this.NotificationLabel == null) {
				return;
			}
			int _pending = this.m_theRewardUserData.PendingRewardCount;
			this.NotificationLabel.text = _pending.ToString();
			// For example, 3 pending shows "3" with the root visible; 0 writes "0" but hides the
			// root.
			this.NotificationRoot.SetActive(_pending > 0);
		}

		private void OnStartUnlockEventHandler() {
			this.OnPickUpEventHandler();
		}
	}
}
