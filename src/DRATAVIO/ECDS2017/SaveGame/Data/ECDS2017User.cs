/*
 * Top-level user save data. It supplies the wallet and slot types and assigns the user to a
 * segmentation group. It reports session figures and the group as user properties to each
 * analytics addon, then passes the group to every slot's PostLoad so slots choose their starting
 * content. It also fans game-value checks out to all slots.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.OnLine.Analytics.Addons.Interfaces;
using GameLibrary.OnLine.Analytics.SaveGame.Data;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.SaveGame.Data;
using UnityEngine;
using System;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;

namespace DRATAVIO.ECDS2017.SaveGame.Data
{
	[DataClass("Extreme 2017 USER", 0u, 1u)]
	public sealed class ECDS2017User : UserData
	{
		/// <summary>
		/// Stored from data version 1; values below 4 are lifted into the 4 to 7 range on load.
		/// </summary>
		[Data("SegmentationGroup", 1u, 0)]
		int m_SegmentationGroup;
    
		protected override void DefaultPostInitWithPropertiesCustom()
		{
			base.DefaultPostInitWithPropertiesCustom();
			
			// Creates the wallet only when the base init left none.
			if (Wallet == null)
			{
				Wallet = new ECDS2017Wallet();
			}
		}

		protected override DataContainer CreateSaveSlot()
		{
			return new ECDS2017Slot();
		}

		private const int MAX_SEGMENTATION_GROUPS = 8;
		public override void PostLoad()
		{
			base.PostLoad();

			// New users get Random.Range(4, 8), an int from 4 to 7 because the upper bound is
			// exclusive. Older groups below 4 move up by 4, so 1 becomes 5. Groups of 4 and above
			// keep their value but are still re-sent to analytics.
			if (IsNew) { SetSegmentationGroup(UnityEngine.Random.Range((MAX_SEGMENTATION_GROUPS / 2), MAX_SEGMENTATION_GROUPS)); } //Set the segmentation group
			else if (m_SegmentationGroup < (MAX_SEGMENTATION_GROUPS / 2)) { SetSegmentationGroup(m_SegmentationGroup + (MAX_SEGMENTATION_GROUPS / 2) ); }
			else SetSegmentationGroup(m_SegmentationGroup);
			
			TimeManagerAddonUserData timeAddonUserData = GetAddonData(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerAddonUserData;
			if (timeAddonUserData != null)
			{
				timeAddonUserData.RegisterNewSession();
				SetUserProperty ("days_played", timeAddonUserData.TotalDaysPlayed);
				// The played time is treated as seconds: 5400 becomes 5400 × TicksPerSecond ticks,
				// which is 1.5 hours.
				SetUserProperty ("time_played", new TimeSpan((long)timeAddonUserData.TotalPlayedTime * TimeSpan.TicksPerSecond).TotalHours);
				SetUserProperty ("sessions_played", timeAddonUserData.TotalSessions);
			}

			//call postload for each slot
			foreach (ECDS2017Slot slot in m_saveSlots.Values)
			{
				// Slots run after the group is final, so the bits they read are the updated ones.
				slot.PostLoad(m_SegmentationGroup);
			}
		}

		internal void SetSegmentationGroup(int group) 
		{
			m_SegmentationGroup = group;
			SetUserProperty("TestGroup", m_SegmentationGroup);
		}

		/// <summary>
		/// Sets the property, as a string, on every analytics addon whose user data is
		/// AnalyticsAddonUserData; other addons are skipped.
		/// </summary>
		void SetUserProperty(string _userProperty, object _value)
		{
			foreach (var analyticsAddon in GameApp.Instance.GetAddons<IAnalyticsAddon>())
			{
				var userData = analyticsAddon.GetAddonUserData() as AnalyticsAddonUserData;
				if (userData != null)
				{
					userData.SetUserProperty(_userProperty, _value.ToString());
				}
			}
		}

        /// <summary>
        /// Returns true if any slot changed; every slot is checked.
        /// </summary>
        public bool CheckGameValues(ECDS2017TweaksData _tweaksData, AvailableCars _cars, AvailableCarColors _carColors)
        {
            bool atLeastOneChanged = false;
            foreach (DataContainer slot in m_saveSlots.Values)
            {
                ECDS2017Slot actualContainer = slot as ECDS2017Slot;
                if (actualContainer.CheckGameValues(_tweaksData, _cars, _carColors))
                {
                    atLeastOneChanged = true;
                }
            }
			return atLeastOneChanged;
        }
	}
}
