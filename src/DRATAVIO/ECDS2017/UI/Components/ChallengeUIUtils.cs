/*
 * Formatting helpers shared by the challenge popup and its reward slots. One writes a per-currency
 * total into a label and hides its row when the total is zero or missing; the other turns a time
 * in seconds into minutes, seconds and hundredths.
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
	public static class ChallengeUIUtils
	{
		public static void SetRewardQuantitySummary(Dictionary<ItemType, uint> _rewardsQuantity, ItemType _itemType, TMP_Text _label, GameObject obj)
		{
			uint quantity = 0;
			_rewardsQuantity.TryGetValue (_itemType, out quantity);
			obj.SetActive (quantity != 0);
			_label.text = quantity.ToString ("N0");
		}

		/// <summary>
		/// Times of zero or less, such as an unset best time, give dashes instead of digits.
		/// </summary>
		public static string GetTimeLabel(float _time)
		{
			string result;
			if (_time > 0){
				ChallengeTimeFormat time = new ChallengeTimeFormat (_time);
				result = time.minutes.ToString ("00") + ":" 
					+ time.seconds.ToString("00") + ":"
					+ time.decimals.ToString ("00");
			}
			else {
				result = "--:--:--";
			}
			return result;
		}

		#region PRIVATE CLASSES
		/// <summary>
		/// Time format helper
		/// </summary>
		private class ChallengeTimeFormat
		{
			public float minutes;
			public float seconds;
			public float decimals;

			/// <summary>
			/// Example: 75.456 gives minutes 1, seconds 15 and decimals of about 45.6, which the 00
			/// format rounds, so GetTimeLabel shows 01:15:46.
			/// </summary>
			public ChallengeTimeFormat(float _time)
			{
				minutes = Mathf.Floor (_time / 60);
				seconds = _time - minutes*60;
				decimals = seconds - Mathf.Floor (seconds);
				// Clamping to 0.99 keeps decimals at 99 or less, so the two-digit field never
				// reads 100 when the fraction would round up.
				decimals = Mathf.Clamp (decimals, 0, 0.99f);
				decimals *= 100;
				seconds = Mathf.Floor (seconds);
			}
		}
		#endregion
	}
}
