/*
 * Holds what the skip-time popup needs from the chest inventory screen: user reward data, the
 * reward addon, an index, the inventory controller and the chest slot view. These are set from
 * code and hidden in the Inspector, and OnCloseClickEvent fires when the window hides.
 */
using System;
using DRATAVIO.ECDS2017.UI.Windows.Components.B001_Rewards;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/P304_RewardsWindowConfiguration")]
    public class P304_RewardsWindowConfiguration : WindowConfiguration
    {
        /// <summary>
        /// A non-generic subclass so Unity can serialize the event.
        /// </summary>
        [Serializable]
        public class ClickEvent : UnityEvent
        {
        }

        [HideInInspector]
        public RewardAddonUserData rewardData;

        [HideInInspector]
        public RewardBackendAddon rewardAddon;

        [HideInInspector]
        public int index;

        [HideInInspector]
        public M300_ChestRewardsInventoryController WindowViewController;

        [HideInInspector]
        public ECDS2017_Inventory_RewardChest _UI_InventoryChestSlot;

        public ClickEvent OnCloseClickEvent = new ClickEvent();
    }
}
