/*
 * Data that the upgrade confirmation window reads from its configuration: tweak data, slot,
 * wallet, the current car's data, the upgrade type and the level data to buy. All of it is hidden
 * from the inspector, so it is set from code. The window raises OnUpgradePurchasedEvent when its
 * purchase handler finishes, whether or not the purchase went through.
 */
using System;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.UI.Windows.ViewController;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using GameLibrary.Core.App;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.Analytics.Data;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/M210_Garage - Upgrade Confirm")]
    public class M210_GarageWindowConfiguration : WindowConfiguration
    {
        [HideInInspector] public ECDS2017TweaksData                TweaksData;
        [HideInInspector] public ECDS2017Slot                      TheSlot;
        [HideInInspector] public ECDS2017Wallet                    TheWallet;
        [HideInInspector] public CarData                           CurrentCarData;
        [HideInInspector] public UpgradeType                       UpgradeType;
        /// <summary>
        /// Level data whose Requirements the window lists and whose Consume, IsFullFilled and
        /// RankIncrement drive the purchase.
        /// </summary>
        [HideInInspector] public CarUpgrade.UpgradeLevel           UpgradeData;

        [Serializable] public class UpgradePurchasedEvent : UnityEvent { }
        /// <summary>
        /// Created inline so listeners can be added without a null check.
        /// </summary>
        public UpgradePurchasedEvent OnUpgradePurchasedEvent = new UpgradePurchasedEvent();
    }
}
