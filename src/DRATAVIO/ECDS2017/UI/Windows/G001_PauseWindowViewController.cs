/*
 * Runs the pause popup: while it is shown, game time is paused and gameplay and car sounds are
 * muted, and hiding it undoes both. OnInitialize creates one PauseUpgradeStatItem under
 * StatsParent for each UpgradeType except NONE, and OnTerminate destroys them. OnTranslate fills
 * the static labels. DynamicConfigure can act on the configuration at once, pressing the garage
 * button a frame later or navigating to the inventory window.
 */
using System.Collections;
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Database;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameLibrary.Core.Utils;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.OnLine.Time.Addons;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	public class G001_PauseWindowViewController : ECDS2017PopupWindowViewController 
	{
		#region Public properties

		public Transform StatsParent;
		public GameObject StatPrefab;
		
		public Button Go2GarageButton;


		[Space(10), Header("Localizable labels"), Space(5)]
		public TMP_Text PauseTitleLabel;
		public TMP_Text CarInfoTitleLabel;
		public TMP_Text Go2GarageTitleLabel;
		public TMP_Text Go2GarageDescriptionLabel;
		public TMP_Text InventoryTitleLabel;
		public TMP_Text InventoryDescriptionLabel;
		public TMP_Text ResumeTitleLabel;
		public TMP_Text ResumeDescriptionLabel;

		public WindowId InventoryWindowId = WindowId.P300_Rewards;

		#endregion


		#region Internal members

		private TimeManagerBackendAddon m_timeAddon;

		/// <summary>
		/// One item per non-NONE UpgradeType, kept in creation order so CreateStatItem finds a
		/// type's item at its value minus one.
		/// </summary>
		private List<PauseUpgradeStatItem> m_statItems = new List<PauseUpgradeStatItem> (3);

		#endregion

		#region Protected API

		protected internal override void OnTranslate()
		{
			base.OnTranslate();

			PauseTitleLabel.text = TranslationMgr.GetString("STR_PAUSE_MENU");
			CarInfoTitleLabel.text = TranslationMgr.GetString("STR_CAR_INFO");
			Go2GarageTitleLabel.text = TranslationMgr.GetString("STR_GO_2_GARAGE");
			Go2GarageDescriptionLabel.text = TranslationMgr.GetString("STR_GO_2_GARAGE_PAUSE_DESCRIPTION");
			InventoryTitleLabel.text = TranslationMgr.GetString("STR_INVENTORY");
			InventoryDescriptionLabel.text = TranslationMgr.GetString("STR_INVENTORY_PAUSE_DESCRIPTION");
			ResumeTitleLabel.text = TranslationMgr.GetString("STR_RESUME");
			ResumeDescriptionLabel.text = TranslationMgr.GetString("STR_RESUME_PAUSE_DESCRIPTION");
		}

		protected internal override void OnInitialize()
		{
			base.OnInitialize();
			
			m_timeAddon = (TimeManagerBackendAddon)GameApp.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);

			foreach(UpgradeType type in System.Enum.GetValues(typeof(UpgradeType)))
			{
				if(type == UpgradeType.NONE) continue;

				CreateStatItem(type);
			}
		}

		protected internal override void OnTerminate()
		{

			foreach(PauseUpgradeStatItem item in m_statItems)
			{
				Destroy(item.gameObject);
			}

			m_statItems.Clear();

			base.OnTerminate();
		}

		protected internal override void DynamicConfigure()
		{
			base.DynamicConfigure ();

			// AutoGo2Garage takes precedence, and its coroutine runs on the GameApp instance;
			// AutoOpenInventory is read only when AutoGo2Garage is false.
			if(Configuration != null)
			{
				G001_PauseWindowConfiguration cfg = (G001_PauseWindowConfiguration)Configuration;

				if(cfg != null)
				{
					if(cfg.AutoGo2Garage)
					{
						GameApp.Instance.StartCoroutine(LoadGarageCoroutine());
					}
					else if(cfg.AutoOpenInventory)
					{
						WindowMgr.NavigateTo(InventoryWindowId, null, false, GameLibrary.Core.UI.Windows.Controller.NavigationActionPriority.ExecuteIfReady);
					}
				}
			}
		}

		protected internal override void OnShow()
		{
			base.OnShow();

			// Keeps pause and resume paired: the game is paused only if not already paused, and
			// OnHide resumes only if paused.
			if(m_timeAddon != null && !m_timeAddon.IsPaused)
			{
				m_timeAddon.PauseGame();
			}

			Singleton<ManagerAudio>.Instance.MuteGameplayAndCarFx();
		}

		protected internal override void OnHide()
		{
			if(m_timeAddon != null && m_timeAddon.IsPaused)
			{
				m_timeAddon.ResumeGame(false);
			}

			Singleton<ManagerAudio>.Instance.UnMuteGameplayAndCarFx();

			base.OnHide();
		}
		#endregion


		#region Helpers

		private void CreateStatItem(UpgradeType _upgradeType)
		{
			PauseUpgradeStatItem item;

			// A new item is instantiated and appended while the list holds fewer items than the
			// type's value; otherwise the item at value minus one is reused. For a type with value
			// 2, one listed item means a new item becomes index 1; with two or more, index 1 is
			// re-initialized.
			if(m_statItems.Count < (int)_upgradeType)
			{
				GameObject instantiatedObj = Instantiate(StatPrefab);
				instantiatedObj.transform.SetParent(StatsParent);

				item = instantiatedObj.GetComponent<PauseUpgradeStatItem>();
				m_statItems.Add(item);
			}
			else
			{
				item = m_statItems[(int)_upgradeType - 1];
			}

			item.UpgradeType = _upgradeType;
			item.Initialize();
		}



		private IEnumerator LoadGarageCoroutine()
		{
			// Waits for the end of the current frame, then invokes the garage button's onClick
			// listeners as a click would.
			yield return new WaitForEndOfFrame();
			Go2GarageButton.onClick.Invoke();
		}
		#endregion
	}
}
