/*
 * Shows one car in a list with its picture, class icon, an ownership tint and gizmos for owned,
 * selected and upgradeable. SetDataImpl looks up the tweaks data, the current user's wallet and
 * slot, and the car's saved data. It subscribes to wallet currency changes and slot car purchases,
 * then calls RefreshUI, and those events call RefreshUI again so the upgrade gizmo follows
 * spending and buying. OnTerminate removes both subscriptions.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;

using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Windows.Utils;
using GameLibrary.Gameplay.Tweaks.Addons;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{	
	[SelectionBase]
	public class CarInfoProxyListItem : ProxyListItem<CarInfo>
	{
		#region EXPORTED FIELDS

		public AvailableCarClasses	CarClasses;

		public Image  BaseImage;
		public Color  BaseOwnedColor;
		public Color  BaseNotOwnedColor;
		public Image  CarImage;
		public Image  CarClassIcon;
		public GameObject  OwnedGizmo;
		public GameObject  SelectedGizmo;
		public GameObject  UpgradeableGizmo;
		#endregion
		#region PRIVATE FIELDS
		private ECDS2017TweaksData			m_tweaksData;

		/// <summary>
		/// Kept so that OnTerminate can unsubscribe from the same objects SetDataImpl subscribed
		/// to.
		/// </summary>
		private ECDS2017Slot				m_theSlot = null;
		private ECDS2017Wallet				m_theWallet = null;
		private CarData						m_carData;
		#endregion

		#region API

		protected override void DoTranslateImpl ()
		{
		}

		#endregion

		protected override void SetDataImpl ()
		{
			CarImage.sprite = Item.CarSprite;

			GameApp gameApp = Singleton<GameApp>.Instance;
			// Retrieve the tweaks data
			TweaksBackendAddon backend = (TweaksBackendAddon)
				gameApp.GetAddon<IBackendAddon> (TweaksBackendAddon.ADDON_TOKEN);
			m_tweaksData = (ECDS2017TweaksData)backend.Data;

			CarClassIcon.sprite = CarClasses.GetSprite4CarClassType (m_tweaksData.GetCarClassFromCarId (Item.CarType));
			
			var currentUser = gameApp.UserMgr.GetCurrentUser;

			m_theWallet = (ECDS2017Wallet)currentUser.Wallet;
			m_theWallet.OnCurrencyChangeEvent.AddListener (OnCurrencyChangeEventHandler);
			m_theSlot = currentUser.GetCurrentSlot<ECDS2017Slot> ();
			m_theSlot.OnCarPurchaseEvent.AddListener (OnCarPurchaseEventHandler);

			// Must be set before RefreshUI, which reads its ownership flag and upgrade levels.
			m_carData = m_theSlot.GetCarData (Item.CarType);

			BaseImage.color = !m_carData.Owned.StoredValue ? BaseNotOwnedColor : BaseOwnedColor;

			RefreshUI ();
		}
		 
		private void OnTerminate()
		{
			// The null checks and the clearing of each field make a second call do nothing.
			if (m_theWallet != null) {
				m_theWallet.OnCurrencyChangeEvent.RemoveListener (OnCurrencyChangeEventHandler);
				m_theWallet = null;
			}

			if (m_theSlot != null) {
				m_theSlot.OnCarPurchaseEvent.RemoveListener (OnCarPurchaseEventHandler);
				m_theSlot = null;
			}
		}

		protected override void OnSelect(bool select)
		{
			base.OnSelect(select);

			SelectedGizmo.SetActive(select);
		}

		protected override bool WillBeFiltered(string text)
		{
			// Case-insensitive substring match on the item name; an empty text matches every item.
			return Item.name.ToLower().Contains(text.ToLower());
		}
			
		private void OnCurrencyChangeEventHandler(string _currencyName)
		{
			RefreshUI ();
		}

		private void OnCarPurchaseEventHandler(CarType _carId)
		{
			// Purchases of other cars are ignored.
			if (m_carData != null && m_carData.CarType == _carId) {
				RefreshUI ();
			}
		}

		private void RefreshUI()
		{
			// An unowned car never shows the upgradeable gizmo.
			if (m_carData.Owned.StoredValue) {

				OwnedGizmo.SetActive (true);

				UpgradeableGizmo.SetActive(CanUpgradeCar ());
			}
			else {
				OwnedGizmo.SetActive (false);
				UpgradeableGizmo.SetActive (false);
			}
		}

		private bool CanUpgradeCar()
		{
			// The checks stop at the first stat that can be upgraded, in the order brake, power,
			// handling.
			return CanUpgradeStat (UpgradeType.BRAKE, m_carData.BrakeUpgradeLevel.StoredValue)
				|| CanUpgradeStat (UpgradeType.POWER, m_carData.SpeedUpdadeLevel.StoredValue)
				|| CanUpgradeStat (UpgradeType.HANDLING, m_carData.HandlingUpgradeLevel.StoredValue);
		}

		private bool CanUpgradeStat(UpgradeType _type, int _level)
		{
			// Looks up the requisites for the level after the current one; for example, level 2
			// checks the requisites for level 3.
			var nextUpgrade = m_tweaksData.GetUpgradeRequisitesForStatAndLevel (
				                  m_carData.CarType, _type, _level + 1);

			// When no requisites exist for the next level, the stat counts as not upgradeable;
			// otherwise the requisites are checked against the wallet and the car data.
			return (nextUpgrade != null ? nextUpgrade.IsFullFilled (m_theWallet, m_carData, false) : false); 
		}
	}
}
