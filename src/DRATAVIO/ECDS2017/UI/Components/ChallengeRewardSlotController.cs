/*
 * Shows one reward tier in the challenge popup: its currency amounts, whether it was claimed, and
 * either its required time or a free marker, all tinted by a reward state. SetRewardSlot fills
 * everything and stores the reward item, which SetQuantityVisible reads later. SetColorByState can
 * then be called again on its own to recolour the slot, and translation only sets the free label.
 */
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Data;

using GameLibrary.Core.UI.Localization;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DRATAVIO.ECDS2017.UI.Components
{
	public class ChallengeRewardSlotController : LocalizableMonoBehaviour
	{
		#region EXPORT FIELDS
		public Color IdleRewardColor;
		public Color AvailableRewardColor;
		public Color UnavailableRewardColor;

		[Space(5)]
		public TMP_Text RewardLabel;
		public Image RewardIcon;

		[Space(5)]
		public GameObject HCObject;
		public TMP_Text HCQuantityLabel;

		[Space(5)]
		public GameObject SCObject;
		public TMP_Text SCQuantityLabel;

		[Space(5)]
		public GameObject ClaimedObject;
		public TMP_Text ClaimedLabel;

		[Space(5)]
		public GameObject OverlayLayer;

		[Space(15)]
		public bool IsGrindableReward;
		public GameObject FreeRewardObject;
		public TMP_Text FreeRewardLabel;

		public GameObject RequiredTimeObject;
		public TMP_Text RequiredTimeLabel;
		public Image TimeIcon;
		#endregion

		#region STATES
		/// <summary>
		/// INVALID and IDLE both map to the idle colour in SelectRewardColorByState.
		/// </summary>
		public enum RewardState
		{
			INVALID,
			IDLE,
			AVAILABLE,
			UNAVAILABLE
		}
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Set only in SetRewardSlot; the popup reads it to keep claimed slots in the idle state.
		/// </summary>
		public bool IsClaimed {
			get;
			protected set;
		}

		protected override bool AutoTranslateOnEnable
		{
			get { return true; }
		}
		#endregion

		#region PRIVATE FIELDS
		ECDS2017_ChallengeRewardItem m_rewardItem;
		#endregion

		#region P U B L I C - E N D - P O I N T S
		public void SetRewardSlot(ECDS2017_ChallengeRewardItem _rewardItem, 
			bool _isClaimed, 
			RewardState _rewardState, 
			float _requiredTime,
			int _rewardTier)
		{
			// A null item returns at once and leaves the slot showing whatever it showed before.
			if (_rewardItem == null) {
				return;
			}

			// A tier of zero or less marks the reward as grindable.
			IsGrindableReward = _rewardTier <= 0;

			IsClaimed = _isClaimed;
			ClaimedObject.SetActive (IsClaimed);
			OverlayLayer.SetActive (IsClaimed);

			// Stored before SetQuantityVisible runs, because that method reads it.
			m_rewardItem = _rewardItem;

			// Grindable rewards and negative required times show the free marker instead of a
			// time; for example, tier 0 with a 30 second requirement still shows as free.
			if (IsGrindableReward || _requiredTime < 0) {
				FreeRewardObject.SetActive (true);
				RequiredTimeObject.SetActive (false);
			} else {
				FreeRewardObject.SetActive (false);
				RequiredTimeObject.SetActive (true);
				SetRequiredTime (_requiredTime);
			}

			if (!_isClaimed) {
				SetColorByState (_rewardState);
				SetQuantityVisible (SCObject, SCQuantityLabel, ItemType.SOFT_CURRENCY);
				SetQuantityVisible (HCObject, HCQuantityLabel, ItemType.HARD_CURRENCY);
			} else {
				// A claimed reward ignores the passed state, shows idle colours and hides both
				// currency amounts.
				SetColorByState (RewardState.IDLE);
				SCObject.SetActive (false);
				HCObject.SetActive (false);
			}
		}		

		/// <summary>
		/// Common method to set required time
		/// </summary>
		/// <param name="requiredTime"></param>
		private void SetRequiredTime(float requiredTime)
		{
			RequiredTimeLabel.text = ChallengeUIUtils.GetTimeLabel (requiredTime);
		}

		public void SetColorByState(RewardState _rewardState)
		{
			Color stateColor = SelectRewardColorByState (_rewardState);
			// All three are tinted even when hidden, so switching between the free and timed
			// display keeps the same colour.
			TimeIcon.color = stateColor;
			RequiredTimeLabel.color = stateColor;
			FreeRewardLabel.color = stateColor;
		}

		private Color SelectRewardColorByState(RewardState _rewardState)
		{
			Color result = IdleRewardColor;
			switch (_rewardState) {
			case RewardState.AVAILABLE:
				result = AvailableRewardColor;
				break;
			case RewardState.UNAVAILABLE:
				result = IsGrindableReward ? IdleRewardColor : UnavailableRewardColor;
				break;
			default:
				break;
			}

			return result;
		}

		private void SetQuantityVisible(GameObject _container, TMP_Text _label, ItemType _type)
		{	
			uint curQuantity = m_rewardItem.GetQuantityByItemType (_type);
			// A zero quantity hides the container but still writes the label; N0 adds group
			// separators, so 12500 shows as 12,500 under an English culture.
			bool canShow = curQuantity != 0;		
			_label.text = curQuantity.ToString ("N0");
			_container.SetActive (canShow);
		}
		#endregion

		#region LOCALIZATION METHODS
		/// <summary>
		/// Provides the current localization settings
		/// </summary>
		protected override void DoTranslateImpl()
		{
			FreeRewardLabel.text = TranslationMgr.GetString ("STR_FREE");
		}
		#endregion
	}		
}
