/*
 * Drives the in-race HUD: camera and repair buttons, three optional toasts and a reward box
 * counter. OnActionPhaseSceneLoaded finds the car controller and camera that ChangeCamera and
 * RepairCar then use. With ShowInventory on, OnInitialize caches the reward addon, its config, the
 * user's reward data and the current slot; OnShow subscribes the counter handlers to the config's
 * pick-up, claim and start-unlock events, and OnHide removes them. Each event compares the box
 * count with MaxAllowedQueueAndUnlocks to set the label, box opacity and chest effects.
 */
using UnityEngine;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Windows.Database;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using GameLibrary.Gameplay.Rewards;
using System.Linq;
using TMPro;
using DRATAVIO.ECDS2017.UI.Components;
using GameLibrary.Core.Utils;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using System;
using GameLibrary.Core.Addons.Interfaces;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	public class G000_HUDWindowViewController : NavigationWindowViewController 
	{
		#region Public properties
		public RCC_DashboardInputs  DashboardInputs;
		
		public ChallengeToast       ChallengeToast;
		public Go2GarageToast       Go2GarageToast;
		public GameObject           CarClassWarningToast;
		/// <summary>
		/// Master switch: when false, DynamicConfigure hides all three toasts whatever the
		/// configuration says.
		/// </summary>
		public bool                 ShowToasts;
		/// <summary>
		/// When false, OnInitialize leaves the inventory fields null and OnShow skips the reward
		/// subscriptions.
		/// </summary>
		public bool                 ShowInventory;

		[Header ("Inventory")]
		public TMP_Text             RewardNotificationCountLabel;
		public DratavioUIFX_ComplexTween getChestFX;
		public DratavioUIFX_ComplexTween fullChestFX;

		[Header ("Box Materials")]
		public Material[] BoxMaterials;
		
		#endregion


		#region Internal members
		
		protected RCC_Camera m_RCCCamera;
		protected RCC_CarControllerV3 m_carController;

		private RewardBackendAddonConfig                        m_theRewardAddonConfig;
		private RewardAddonUserData                             m_theRewardUserData;

		private ECDS2017Slot                                    m_theSlot;
		private TweaksBackendAddon                              m_theTweaksAddon;
		private RewardBackendAddon                              m_theRewardAddon;

		#endregion


		#region Public methods

		public void ChangeCamera()
		{
			if(m_RCCCamera != null)
			{
				m_RCCCamera.ChangeCamera();
			}
		}

		public void RepairCar()
		{
			// The controller is fetched only once, while a camera exists and nothing is cached
			// yet.
			if(m_RCCCamera != null && m_carController == null)
			{
				m_carController = m_RCCCamera._playerCar.GetComponent<RCC_CarControllerV3>();
			}

			m_carController.repairNow = true;
		}

		public void OnActionPhaseSceneLoaded()
		{
			if(DashboardInputs != null)
			{
				// Takes the first RCC_CarControllerV3 found in the loaded scene, or null if there
				// is none.
				DashboardInputs.carController = UnityEngine.Object.FindObjectsOfType(typeof(RCC_CarControllerV3)).FirstOrDefault() as RCC_CarControllerV3;
			}

			UnityEngine.Object[] carLoaders = UnityEngine.Object.FindObjectsOfType(typeof(DRATAVIO.ECDS2017.Gameplay.CarLoader));

			// Each loader overwrites m_RCCCamera with its target and the loop stops at the first
			// non-null one; with no loaders found, the previous camera is kept.
			for(int i=0; i<carLoaders.Length ; i++)
			{
				DRATAVIO.ECDS2017.Gameplay.CarLoader carLoaderObj = carLoaders[i] as DRATAVIO.ECDS2017.Gameplay.CarLoader;

				if(carLoaderObj != null)
				{
					m_RCCCamera = carLoaderObj.RCCCameraTarget;
				}

				if(m_RCCCamera != null)
				{
					break;
				}
			}


		}
		#endregion


		#region Internal methods

		internal protected override void OnInitialize()
		{
			base.OnInitialize();

			// Inventory state is gathered only when the inventory is shown and the app instance is
			// still valid.
			if(!ShowInventory) return;
			if(GameApp.IsInstanceValid == false) return;


			GameApp gameApp = GameApp.Instance;

			m_theTweaksAddon = gameApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;

			m_theRewardAddon = (RewardBackendAddon)gameApp.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN);

			if(m_theRewardAddon != null)
			{
				m_theRewardAddonConfig = (RewardBackendAddonConfig)m_theRewardAddon.AddonConfig; 
			}

			m_theRewardUserData = GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;
			m_theSlot = gameApp.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();
		}

		internal protected override void OnTerminate()
		{
			if(ShowInventory && GameApp.IsInstanceValid)
			{
				m_theSlot = null;
				m_theRewardUserData = null;

				m_theRewardAddon = null;
				m_theTweaksAddon = null;
			}

			
			base.OnTerminate();
			
		}

		internal protected override void DynamicConfigure()
		{
			base.DynamicConfigure ();

			if(ChallengeToast != null)
			{
				bool isActive = false;
				
				// The challenge is handed to the toast before it is activated, and ChallengeToast
				// skips its translation while it has no challenge.
				if(ShowToasts && CFG != null && CFG.Challenge2Load != null)
				{
					isActive = true;
					ChallengeToast.SetChallenge(CFG.Challenge2Load);
				}
				
				ChallengeToast.gameObject.SetActive (isActive);
			}

			if(CarClassWarningToast != null)
			{
				CarClassWarningToast.gameObject.SetActive (ShowToasts && CFG != null && CFG.ShowCarClassWarningToast);
			}

			if(Go2GarageToast != null)
			{
				Go2GarageToast.gameObject.SetActive (ShowToasts && CFG != null && CFG.ShowGo2GarageToast);
			}
		}

		internal protected override void OnShow()
		{
			base.OnShow ();

			if(!ShowInventory) return;

			if(m_theRewardAddonConfig != null)
			{
				// The pick-up event gets two listeners: OnPickUpEventHandler, which runs the
				// tutorial steps and a full counter refresh, and VisualChestCounter_AddChest.
				m_theRewardAddonConfig.OnPickUpEvent.AddListener(OnPickUpEventHandler);
				m_theRewardAddonConfig.OnPickUpEvent.AddListener(VisualChestCounter_AddChest);
				m_theRewardAddonConfig.OnClaimUnlockEvent.AddListener(VisualChestCounter_RemoveChest);
				m_theRewardAddonConfig.OnStartUnlockEvent.AddListener(OnStartUnlockEventHandler);
			}

			UpdateRewardCounter();
		}

		internal protected override void OnHide ()
		{
			// Removes exactly the listeners OnShow added; UnityEvent.AddListener does not skip
			// duplicates, so without this each show would add another copy of every handler.
			if(ShowInventory && m_theRewardAddonConfig != null)
			{
				m_theRewardAddonConfig.OnStartUnlockEvent.RemoveListener(OnStartUnlockEventHandler);

				m_theRewardAddonConfig.OnPickUpEvent.RemoveListener(OnPickUpEventHandler);
				m_theRewardAddonConfig.OnPickUpEvent.RemoveListener(VisualChestCounter_AddChest);
				m_theRewardAddonConfig.OnClaimUnlockEvent.RemoveListener(VisualChestCounter_RemoveChest);
			}
			base.OnHide();
		}

		private void OnPickUpEventHandler()
		{
			if(m_theSlot != null)
			{
				ECDS2017FTUE ftueData = m_theSlot.FTUEData;

				// Each tutorial step not yet done is triggered as a coroutine whose callback calls
				// RequestSaveGame.
				ECDS2017FTUEAction action = ftueData.Need2Show_B01_Rewards_Panel;
				if(!action.ActionIsDone)
				{
					StartCoroutine(action.Trigger(() => { GameApp.Instance.RequestSaveGame(); }));
				}

				action = ftueData.Need2Show_C03_Upgrade_Panel;
				if(!action.ActionIsDone)
				{
					StartCoroutine(action.Trigger(() => { GameApp.Instance.RequestSaveGame(); }));
				}

			}

			UpdateRewardCounter();
		}

		private void OnEndUnlockEventHandler()
		{
		}
		
		/// <summary>
		/// Used by the pick-up event and by UpdateRewardCounter when full. With a limit of 5, a
		/// count of 3 sets opacity 1, shows "3", plays the get-chest effect and pauses the full
		/// effect; a count of 5 sets opacity 0, shows the STR_BOX_BUTTON_FULL text and starts the
		/// full effect looping.
		/// </summary>
		private void VisualChestCounter_AddChest()
		{
			if(m_theRewardUserData != null)
			{
				int rewardCount = m_theRewardUserData.CurrentRewardCount;
				UpdateBoxMaterials(rewardCount >= m_theRewardAddonConfig.MaxAllowedQueueAndUnlocks ? 0 : 1);

				RewardNotificationCountLabel.text = rewardCount.ToString();

				if(rewardCount < m_theRewardAddonConfig.MaxAllowedQueueAndUnlocks)
				{
					getChestFX.PlayAnimation();
					fullChestFX.PauseResumeAnimation(true);
				}
				else
				{
					RewardNotificationCountLabel.text = TranslationMgr.GetString("STR_BOX_BUTTON_FULL");

					fullChestFX.PauseResumeAnimation(false);
					fullChestFX.SetLoop(true);
					fullChestFX.PlayAnimation();
				}
			}
		}

		private void VisualChestCounter_RemoveChest()
		{
			// Reads m_theRewardUserData and m_theRewardAddonConfig without checks, so it relies on
			// OnInitialize having set both.
			int rewardCount = m_theRewardUserData.CurrentRewardCount;
			UpdateBoxMaterials(rewardCount >= m_theRewardAddonConfig.MaxAllowedQueueAndUnlocks ? 0 : 1);

			RewardNotificationCountLabel.text = rewardCount.ToString();

			if(rewardCount < m_theRewardAddonConfig.MaxAllowedQueueAndUnlocks)
			{
				fullChestFX.SetLoop(false);
				fullChestFX.PauseResumeAnimation(false);
			}
			else
			{
				RewardNotificationCountLabel.text = TranslationMgr.GetString("STR_BOX_BUTTON_FULL");
			}
		}

		private void UpdateRewardCounter()
		{
			if(m_theRewardUserData != null)
			{
				int rewardCount = m_theRewardUserData.CurrentRewardCount;
				UpdateBoxMaterials(rewardCount >= m_theRewardAddonConfig.MaxAllowedQueueAndUnlocks ? 0 : 1);

				RewardNotificationCountLabel.text = rewardCount.ToString();
				
				// At or above the limit it defers to VisualChestCounter_AddChest, which repeats
				// the material and label update and starts the looping full effect; below it only
				// the full effect is paused.
				if(rewardCount >= m_theRewardAddonConfig.MaxAllowedQueueAndUnlocks)
				{
					VisualChestCounter_AddChest();
				}
				else
				{
					fullChestFX.PauseResumeAnimation(true);
				}
			}
		}
		
		private void OnStartUnlockEventHandler()
		{
			UpdateRewardCounter();
		}


		/// <summary>
		/// Writes the "_Opacity" float of every material in BoxMaterials: 0 when the box is full, 1
		/// otherwise.
		/// </summary>
		private void UpdateBoxMaterials(float _value)
		{
			foreach(Material mat in BoxMaterials)
			{
				mat.SetFloat("_Opacity", _value);
			}
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Explicit cast: a null Configuration gives null, which DynamicConfigure checks, while a
		/// configuration of another type throws InvalidCastException.
		/// </summary>
		protected G000_HUDWindowConfiguration CFG
		{
			get { return (G000_HUDWindowConfiguration)this.Configuration; }
		}

		#endregion
	}
}
