/*
 * Fills a toast that offers one checkpoint challenge and loads it when its button is pressed.
 * SetChallenge stores the challenge and writes the recommended car class icon, the best time and
 * the maximum soft and hard currency rewards. DoTranslateImpl writes the localized button and
 * title texts, and does nothing until a challenge is set. The click handler fetches the window
 * manager and the challenges manager from GameApp addons on each call, and loads the stored
 * challenge only when no popup is open and AllowedWindow is the current window.
 */
using GameLibrary.Core.UI.Localization;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Addons;
using GameLibrary.Core.Utils;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Addons.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using TMPro;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;


namespace DRATAVIO.ECDS2017.UI.Components
{
	public class ChallengeToast : LocalizableMonoBehaviour
	{
		#region Public properties

		public AvailableCarClasses	AvailableCarClasses;
		public TMP_Text				RecordTimeLabel;
		public GameObject			HCQuantityObject;
		public TMP_Text				HCQuantityLabel;
		public GameObject			SCQuantityObject;
		public TMP_Text				SCQuantityLabel;
		public Image				RecommendedClassIcon;
		public TMP_Text				EnterButtonLabel;
		public TMP_Text				MaxRewardTitleLabel;
		public TMP_Text				RecordTitleLabel;
		/// <summary>
		/// Window that must be current for a click to load the challenge; defaults to the HUD
		/// window.
		/// </summary>
		public WindowId				AllowedWindow = WindowId.G000_HUD;

		#endregion


		#region Internal members
		
		/// <summary>
		/// Null until SetChallenge runs; if the challenge passed in is not an
		/// ECDS2017_CheckpointChallenge, the as-cast leaves it null and the next member access
		/// throws.
		/// </summary>
		private ECDS2017_CheckpointChallenge	m_challenge;
		private string							m_challengeCategoryLocalizedName;


		/// <summary>
		/// Looked up through GameApp on every access; the as-cast yields null for an addon of
		/// another type, and reading ChallengesMgr from it then throws.
		/// </summary>
		private ChallengesManager ChallengesMgr
		{
			get { return (GameApp.Instance.GetAddon<IBackendAddon>(ChallengesBackendAddon.ADDON_TOKEN) as ChallengesBackendAddon).ChallengesMgr; }
		}


		private WindowManager WindowsMgr
		{
			get	{ return (GameApp.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon).WindowManager; }
		}

		#endregion



		#region Unity API
		#endregion



		#region Protected methods

		protected override bool AutoTranslateOnEnable
		{
			get { return true; }
		}

		#endregion



		#region Public methods

		public void SetChallenge(Challenge _challenge)
		{
			m_challenge = _challenge as ECDS2017_CheckpointChallenge;

			//  Set UI components
			RecommendedClassIcon.sprite = AvailableCarClasses.GetSprite4CarClassType(m_challenge.RecommendedCarType);

			// Record label
			RecordTimeLabel.text = ChallengeUIUtils.GetTimeLabel(m_challenge.ECDS2017CheckpointChallengeData.BestTime);
						
			//  Max Reward labels
			ECDS2017_RewardSummary maxRewardSummary = m_challenge.BestPossibleRewardQuantitySummary();

			// The same summary is passed once per currency, each with its own label and container
			// object.
			ChallengeUIUtils.SetRewardQuantitySummary(maxRewardSummary.RewardsQuantity,
				ItemType.SOFT_CURRENCY,
				SCQuantityLabel,
				SCQuantityObject);
			
			ChallengeUIUtils.SetRewardQuantitySummary(maxRewardSummary.RewardsQuantity,
				ItemType.HARD_CURRENCY,
				HCQuantityLabel,
				HCQuantityObject);
		}

		public void OnStartClickEventHandler()
		{
			if (WindowsMgr.CurrentPopup == null && WindowsMgr.CurrentWindow.WindowId == AllowedWindow)
			{
				ChallengesMgr.LoadChallenge(m_challenge);
			}
		}

		#endregion



		#region Internal methods

		/// <summary>
		/// Translate the object by changing its language Id or its text.
		/// </summary>
		protected override void DoTranslateImpl()
		{
			if(m_challenge == null) return;

			// The key is "STR_" plus the category name, so a category named X gives STR_X; the
			// result also feeds the enter button text.
			m_challengeCategoryLocalizedName = TranslationMgr.GetString("STR_" + m_challenge.ChallengeCategory.Name);
			EnterButtonLabel.text = TranslationMgr.GetString("STR_ENTER") + " " + m_challengeCategoryLocalizedName;
			RecordTitleLabel.text = TranslationMgr.GetString("STR_RECORD");
			MaxRewardTitleLabel.text = TranslationMgr.GetString("STR_MAX_REWARD");
		}
		#endregion
	}
}
