/*
 * Holds the per-opening data for the rewards window: the unlocker whose reward is shown, set from
 * code and hidden in the Inspector, and an event that the view controller fires when the window
 * hides.
 */
using System;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/P301_RewardsWindowConfiguration")]
    public class P301_RewardsWindowConfiguration : WindowConfiguration
    {
        /// <summary>
        /// A non-generic subclass so Unity can serialize the event and show it in the Inspector.
        /// </summary>
        [Serializable]
        public class ClickEvent : UnityEvent
        {
        }

        // Common
        [HideInInspector]
        public RewardUnlocker Reward2Open;

        public ClickEvent OnCloseClickEvent = new ClickEvent();
    }
}
