/*
 * Drives a challenge popup with a start panel and an end panel that share one row of reward slots.
 * SetChallengePopup must run first: it hides the popup, stores the challenge in m_challenge and
 * fills each slot from the challenge's reward tiers. ShowChallengeStartPopup and
 * ShowChallengeEndPopup then switch panels, recolour the slots, fill their labels and make the
 * popup visible. The button handlers pass player actions to the HUD window controller, and
 * translation reads the stored challenge to build its name key.
 */
using System.Collections.Generic;

using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Data;
using DRATAVIO.ECDS2017.UI.Windows;

using GameLibrary.Core.UI.Localization;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DRATAVIO.ECDS2017.UI.Components
{
	public class ChallengePopupController : LocalizableMonoBehaviour
	{
		#region PROPERTIES

		[Header("COMMON")]
		[Space(5)]
		public AvailableCarClasses CarClasses;
		/// <summary>
		/// One controller per reward tier; SetChallengePopup indexes this array by tier number, so
		/// it needs at least as many entries as the challenge has tiers.
		/// </summary>
		public ChallengeRewardSlotController[] RewardsControllers;
		/// <summary>
		/// Receives the claim, doubled claim, start and exit actions from the button handlers
		/// below.
		/// </summary>
		public G100_HUDWindowViewController ChallengeHUDController;
	
		[Space(5)]
		[Header("Localizable Labels")]
		public TMP_Text RewardGiftLabel;
		public TMP_Text RewardBronzeLabel;
		public TMP_Text RewardSilverLabel;
		public TMP_Text RewardGoldLabel;

		[Space(15)]
		[Header("START")]
		[Space(5)]
		public GameObject StartContentObject;
		public GameObject StartParentObject;
		public TMP_Text BestPersonalTimeLabel;
		public Image RecommendedClassIcon;

		[Space(5)]
		[Header("Localizable Labels")]
		public TMP_Text ChallengeNameStartLabel;
		public TMP_Text PlayerRecordLabel;
		public TMP_Text RecommendedClassLabel;
		public TMP_Text StartButtonLabel;

		[Space(10), Space(15)]
		[Header("END")]
		[Space(5)]
		public GameObject EndContentObject;
		public GameObject EndParentObject;
		public GameObject NewRecordObject;
		[Space(10)]
		public TMP_Text PlayerTimeLabel;
		public GameObject TotalsRewardHCObject;
		public TMP_Text TotalRewardsHCLabel;
		public GameObject TotalsRewardSCObject;
		public TMP_Text TotalRewardsSCLabel;

		[Space(5)]
		[Header("Localizable Labels")]
		public TMP_Text ChallengeNameEndLabel;
		public TMP_Text PlayerTimeTitleLabel;
		public TMP_Text NewRecordLabel;
		public TMP_Text TotalRewardsTitleLabel;
		public TMP_Text ClaimButtonLabel;
		public TMP_Text ClaimButtonX2Label;

		[Space(15)]
		private bool m_isEndPanel;

		/// <summary>
		/// Set by SetChallengePopup and read by both Show methods and by translation; until it is
		/// set, DoTranslateImpl does nothing.
		/// </summary>
		private ECDS2017_CheckpointChallenge m_challenge;
		#endregion
		#region PROPERTIES
		protected override bool AutoTranslateOnEnable
		{
			get { return true; }
		}
		#endregion

		#region LOCALIZATION METHODS

		protected override void DoTranslateImpl()
		{
			// Translation can run before any challenge is set, and the name keys below need
			// m_challenge, so it stops here.
			if (m_challenge == null) {
				return;
			}

			// Common
			RewardGiftLabel.text = TranslationMgr.GetString ("STR_GIFT_REWARD");
			RewardBronzeLabel.text = TranslationMgr.GetString ("STR_BRONZE_REWARD");
			RewardSilverLabel.text = TranslationMgr.GetString ("STR_SILVER_REWARD");
			RewardGoldLabel.text = TranslationMgr.GetString ("STR_GOLD_REWARD");

			// Start panel
			ChallengeNameStartLabel.text = TranslationMgr.GetString ("STR_"+m_challenge.ChallengeName);
			PlayerRecordLabel.text = TranslationMgr.GetString ("STR_PLAYER_RECORD");
			RecommendedClassLabel.text = TranslationMgr.GetString ("STR_RECOMMENDED_CLASS");
			StartButtonLabel.text = TranslationMgr.GetString ("STR_START");

			// End Panel
			ChallengeNameEndLabel.text = TranslationMgr.GetString ("STR_"+m_challenge.ChallengeName);
			PlayerTimeTitleLabel.text = TranslationMgr.GetString ("STR_PLAYER_TIME");
			NewRecordLabel.text = TranslationMgr.GetString ("STR_NEW_RECORD");
			TotalRewardsTitleLabel.text = TranslationMgr.GetString ("STR_TOTAL_REWARDS");
			ClaimButtonLabel.text = TranslationMgr.GetString ("STR_CLAIM_CHALLENGE_REWARD");
			ClaimButtonX2Label.text = TranslationMgr.GetString ("STR_CLAIMX2_CHALLENGE_REWARD");
		}
		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Prepares the popup without showing it: the object is deactivated and the start
		/// components are selected, so a later Show call decides what appears.
		/// </summary>
		public void SetChallengePopup(ECDS2017_CheckpointChallenge _challenge)
		{
			gameObject.SetActive (false);
			SwitchPanelComponents (true);

			// Get references to contents
			m_challenge = _challenge;
			ECDS2017_TimeTiersChallengeReward rewardInfo = _challenge.ECDS2017TimeTiersChallengeReward;
			ECDS2017_CheckpointChallengeData challengeData = m_challenge.ECDS2017CheckpointChallengeData;

			// Common data
			for (int i = 0; i < rewardInfo.RewardLength; i++) {
				float requiredTime = rewardInfo.GetRequiredTimeForTier (i);
				RewardsControllers [i].SetRewardSlot (rewardInfo.GetRewardByTier (i), 
					challengeData.IsRewardClaimedByTier (i),
					ChallengeRewardSlotController.RewardState.IDLE,
					requiredTime,
					rewardInfo.GetTierByRequiredTime (requiredTime));
			}
		}

		/// <summary>
		/// Needs SetChallengePopup to have run first, since it reads m_challenge.
		/// </summary>
		public void ShowChallengeStartPopup()
		{
			m_isEndPanel = false;
			SwitchPanelComponents (true);
			// With the reset flag set, every slot becomes IDLE and the null dictionary is never
			// read.
			ApplyRewardsColorState (null, true);

			RecommendedClassIcon.sprite = CarClasses.GetSprite4CarClassType (m_challenge.RecommendedCarType);
			ChallengeNameStartLabel.text = m_challenge.ChallengeName;
			// A best time of zero or less is shown as dashes by GetTimeLabel.
			SetTimeLabel (m_challenge.ECDS2017CheckpointChallengeData.BestTime , BestPersonalTimeLabel);

			// Activated last, so the popup appears only once all its content is filled.
			gameObject.SetActive(true);
		}

		/// <summary>
		/// The summary supplies which tiers this run unlocked and the total quantity for each
		/// currency.
		/// </summary>
		public void ShowChallengeEndPopup(float _playerTime, bool _isNewRecord, ECDS2017_RewardSummary _rewardSummary)
		{
			m_isEndPanel = true;
			SwitchPanelComponents (false);
			// Slots already claimed stay IDLE; the others become AVAILABLE or UNAVAILABLE from the
			// unlocked flags, which are keyed by tier index.
			ApplyRewardsColorState (_rewardSummary.RewardsUnlocked, false);

			// Content for the command end challenger part
			ChallengeNameEndLabel.text = m_challenge.ChallengeName; 

			// Each currency total row is hidden when its quantity is zero or absent from the
			// summary.
			ChallengeUIUtils.SetRewardQuantitySummary (_rewardSummary.RewardsQuantity, ItemType.HARD_CURRENCY, TotalRewardsHCLabel, TotalsRewardHCObject);
			ChallengeUIUtils.SetRewardQuantitySummary (_rewardSummary.RewardsQuantity, ItemType.SOFT_CURRENCY, TotalRewardsSCLabel, TotalsRewardSCObject);

			SetTimeLabel (_playerTime, PlayerTimeLabel);

			NewRecordObject.SetActive (_isNewRecord);

			gameObject.SetActive (true);
		}

		public void HideChallengePopup()
		{
			gameObject.SetActive(false);
		}

		public void ClaimButton()
		{
			ChallengeHUDController.ClaimReward ();
		}

		/// <summary>
		/// The ad placement name is passed unchanged to the HUD controller's doubled reward claim.
		/// </summary>
		public void ClaimX2Button(string _adPlacement)
		{
			ChallengeHUDController.ClaimIncentivizedReward (_adPlacement);
		}

		public void StartChallengeButton()
		{
			ChallengeHUDController.AcceptChallenge ();
		}

		public void ExitButton()
		{
			ChallengeHUDController.CloseChallenge ();
		}
		#endregion

		#region INTERNAL PROCEDURES
		/// <summary>
		/// This private method set content on time labels.
		/// </summary>
		/// <param name="_time"></param>
		/// <param name="_label"></param>
		private void SetTimeLabel(float _time, TMP_Text _label)
		{
			_label.text = ChallengeUIUtils.GetTimeLabel (_time);
		}

		/// <summary>
		/// This method switches between panel components enabled on START and END challenge
		/// </summary>
		/// <param name="_isStartPanel"></param>
		private void SwitchPanelComponents(bool _isStartPanel)
		{
			// Start and end objects are always set to opposite states, so only one panel's pair is
			// active at a time.
			StartContentObject.SetActive (_isStartPanel);
			StartParentObject.SetActive (_isStartPanel);

			EndContentObject.SetActive (!_isStartPanel);
			EndParentObject.SetActive (!_isStartPanel);
		}

		/// <summary>
		/// This method turn in gray scale the rewards not unlocked
		/// </summary>
		/// <param name="_rewardsUnlocked">players best times if any</param>
		/// <param name="_resetToIdle">In case of NULL _rewardsUnlocked we want to set IDLE state</param>
		private void ApplyRewardsColorState(Dictionary<int, bool> _rewardsUnlocked, bool _resetToIdle = false)
		{
			// Apply grey to rewards not unlocked
			for (int i = 0; i < RewardsControllers.Length; i++) {
				// The dictionary is passed by reference, but ApplyStateToReward only reads it.
				ApplyStateToReward (ref _rewardsUnlocked, i, RewardsControllers [i], _resetToIdle);
			}
		}

		/// <summary>
		/// This method sets the new color state to rewards:
		/// - IDLE	-> means no data unlocked or no data passed;
		/// - AVAILABLE -> reward tier unlocked and ready to be claimed; 
		/// - UNAVAILABLE -> reward for that tier was not reached;
		/// </summary>
		/// <param name="_rewardsUnlocked"></param>
		/// <param name="_rewardIdx"></param>
		/// <param name="_rewardController"></param>
		/// <param name="_resetToIdle"></param>
		private void ApplyStateToReward(ref Dictionary<int, bool> _rewardsUnlocked, int _rewardIdx, ChallengeRewardSlotController _rewardController, bool _resetToIdle)
		{
			// INVALID remains when the tier is missing from the dictionary;
			// SelectRewardColorByState then takes its default branch and uses the idle colour.
			ChallengeRewardSlotController.RewardState resultState = ChallengeRewardSlotController.RewardState.INVALID;
			bool bValue = false;
			// Checked first, so a claimed slot keeps the idle colour even if this run unlocked its
			// tier. When resetting, the dictionary is never touched, which lets callers pass null.
			if (_resetToIdle || _rewardController.IsClaimed) {
				resultState = ChallengeRewardSlotController.RewardState.IDLE;

			} else if (_rewardsUnlocked.TryGetValue (_rewardIdx, out bValue)) {
				resultState = bValue ? ChallengeRewardSlotController.RewardState.AVAILABLE
					                    : ChallengeRewardSlotController.RewardState.UNAVAILABLE;
			} 

			_rewardController.SetColorByState (resultState);
		}

		/// <summary>
		/// Same steps as ChallengeUIUtils.SetRewardQuantitySummary, except that the quantity is
		/// written without N0 group separators.
		/// </summary>
		private void SetRewardQuantitySummary(Dictionary<ItemType, uint> _rewardsQuantity, ItemType _itemType, TMP_Text _label, GameObject obj)
		{
			uint quantity = 0;
			_rewardsQuantity.TryGetValue (_itemType, out quantity);
			obj.SetActive (quantity != 0);
			_label.text = quantity.ToString ();
		}
		#endregion
	}		
}
