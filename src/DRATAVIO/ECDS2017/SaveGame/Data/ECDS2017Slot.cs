/*
 * Holds one save slot's game state: per-car and per-zone records keyed by their enum value, the
 * selected car and zone, and first-time-user data. It raises events when cars are bought, when the
 * selection changes or when zones unlock. Default init adds a record for each valid car and zone
 * type not already loaded. The user's PostLoad then hands in a segmentation group whose bits set a
 * respawn flag and grant starting cars and zones, after which zone unlock requirements from the
 * tweaks data are checked. Buying a car marks it owned, selects it, rechecks zone unlocks and
 * requests a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.ZoneUnlock;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Tweaks.Addons;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.SaveGame.Data
{
    [DataClass("Extreme 2017 SLOT", 0u, 1u)]
    public sealed class ECDS2017Slot : DataContainer
    {
        /// <summary>
        /// Bit flags tested against the segmentation group in PostLoad; for example, group 5
        /// (binary 101) sets the respawn and zones bits but not the initial-car bit.
        /// </summary>
        public const int SEGREGATION_RESPAWN_MASK = 1;
        public const int SEGREGATION_INITIALCAR_MASK = 2;
        public const int SEGREGATION_ZONES_MASK = 4;

        [Serializable]
        public class CarPurchaseEvent : UnityEvent<CarType> { }
        [Serializable]
        public class SelectionChangeEvent : UnityEvent<CarType> { }
        [Serializable]
        public class ZoneUnlockedEvent : UnityEvent<ZoneData> { }

        public CarPurchaseEvent OnCarPurchaseEvent = new CarPurchaseEvent();
        public CarPurchaseEvent OnCarPurchaseFailEvent = new CarPurchaseEvent();
        public SelectionChangeEvent OnSelectionChangeEvent = new SelectionChangeEvent();
        public ZoneUnlockedEvent OnZoneUnlockedEvent = new ZoneUnlockedEvent();

		/// <summary>
		/// The selected index is the CarType value itself, because cars are keyed by (int)CarType.
		/// </summary>
		public CarType SelectedCarType { get { return (CarType)m_selectedCarIndex; } }
        /// <summary>
        /// Throws KeyNotFoundException if the selected index has no entry in the car dictionary.
        /// </summary>
        public CarData CurrentCarData { get { return m_availableCars[m_selectedCarIndex]; } }
        /// <summary>
        /// Zone selection uses the same scheme: the index is the (int)ZoneType key.
        /// </summary>
        public ZoneData SelectedZone { get { return m_availableZones[m_selectedZoneIndex]; } }
		public SpawnLocation SelectedSpawnLocation;

		[Child("Owned Cars")]
		private readonly Dictionary<int, CarData> m_availableCars;

		[Data("Selected Car Index", 0u, 0)]
		private int m_selectedCarIndex;

		[Child("Owned Zones")]
		private readonly Dictionary<int, ZoneData> m_availableZones;

		[Data("Selected Zone Index", 0u, 0)]
		private int m_selectedZoneIndex;

		/// <summary>
		/// These obsolete fields stay so older data still reads; the box counter is handed to
		/// FTUEData when upgrading from data version 1.
		/// </summary>
		[Obsolete("Moved to FTUEData.Need2Show_C03_Upgrade")]
		[Data("FTUE C03 Upgrade", 0u, true, true)]
		private bool FTUE_C03_Upgrade;

		[Obsolete("Moved to FTUEData.Need2Show_B01_Rewards")]
		[Data("FTUE B01 Rewards", 0u, true, true)]
		private bool FTUE_B01_Rewards;
        
		[Obsolete("Moved to FTUEData.Collected_Box_Counter")]
		[Data("FTUE Recovered Box Counter", 0u, 0, true)]
		private int FTUE_Box_Counter;

        [Child("FTUE Data", 1u)]
        public ECDS2017FTUE FTUEData;

		public ZoneType CurrenZone;

		/// <summary>
		/// Counts owned cars of every class, unlike the per-class counters below.
		/// </summary>
		public int OwnedCarCount { get { return m_availableCars.Values.Count(_car => _car.Owned.StoredValue == true); } }
		public int OwnedLightWeightCarCount { get { return CountOwnedCarsByClass(CarClassType.LIGHTWEIGHT); } }
		public int OwnedClassicCarCount { get { return CountOwnedCarsByClass(CarClassType.CLASSIC); } }
		public int OwnedSportCarCount { get { return CountOwnedCarsByClass(CarClassType.SPORT); } }
		public int OwnedElectricCarCount { get { return CountOwnedCarsByClass(CarClassType.ELECTRIC); } }
		public int OwnedHyperCarCount { get { return CountOwnedCarsByClass(CarClassType.HYPERCAR); } }
		public int OwnedOffRoadCarCount { get { return CountOwnedCarsByClass(CarClassType.OFFROAD); } }

		/// <summary>
		/// Adds a record for each car type except INVALID that is missing from the loaded data,
		/// with its starting rank from the tweaks data; entries already present are left as loaded.
		/// The same is done for zones.
		/// </summary>
		protected override void DefaultPostInitWithPropertiesCustom()
		{
			var tweaksBackendAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
			if (tweaksBackendAddon != null)
			{
				var tweaksData = (ECDS2017TweaksData)tweaksBackendAddon.Data;

				// The base initialization and the car records happen only when the tweaks addon is
				// found; zone records are added either way.
				base.DefaultPostInitWithPropertiesCustom();
			
				foreach (CarType carType in Enum.GetValues(typeof(CarType)))
				{
					if (carType == CarType.INVALID) continue;
					if (!HasCarData(carType))
					{
						m_availableCars.Add((int) carType, new CarData()
						{
							CarType = carType,
							CurrentRank = tweaksData.GetInitialCarRank(carType)
						});
					}
				}

			}

			foreach (ZoneType zoneType in Enum.GetValues(typeof(ZoneType)))
			{
				if (zoneType == ZoneType.INVALID) continue;
				if (!HasZoneData(zoneType))
				{
					m_availableZones.Add((int) zoneType, new ZoneData()
					{
						ZoneType = zoneType
					});
				}
			}
		}

        /// <summary>
        /// The base upgrade runs first; only when it reports the data updated and the loaded
        /// version is 1 is the old box counter moved into FTUEData.
        /// </summary>
        protected override bool UpgradeCustom(GameLibrary.Core.Data.Serialization.DataSerializerReader _data, uint _dataVersion)
        {
            bool updated = base.UpgradeCustom(_data, _dataVersion);

            if(updated && _dataVersion == 1)
            {
                #pragma warning disable 612,618

                // Reading the obsolete field needs the obsolete-member warnings switched off
                // around it.
                FTUEData.UpgradeData_01(FTUE_Box_Counter);

                #pragma warning restore 612,618
            }
            return updated;
        }

		public void PostLoad(int segmentationGroup)
		{
            // This is a static, so it applies app-wide rather than per slot; with several slots
            // the last one processed decides its value.
            AxesRepositionButtonBehaviour.ECDS1_RESPAWN = (segmentationGroup & SEGREGATION_RESPAWN_MASK) > 0;

            CarType[] newOwnedCars = ((segmentationGroup & SEGREGATION_INITIALCAR_MASK) > 0) ? 
                new[] { CarType.SC07_FORZONGTX } : 
                new[] { CarType.SC07_FORZONGTX };

			// Granting a car that was not yet owned also selects it.
			SetDefaultOwnedCars(newOwnedCars);

            // With the zones bit set the slot starts with city, off-road and airport owned;
            // otherwise it starts with only the city.
            ZoneType[] newOwnedZones = ((segmentationGroup & SEGREGATION_ZONES_MASK) > 0) ? 
                new[] { ZoneType.CITY, ZoneType.OFFROAD, ZoneType.AIRPORT } : 
                new[] { ZoneType.CITY };

            SetDefaultOwnedZones(newOwnedZones);

			// Runs after the defaults are granted, so zones whose requirements are already met
			// unlock straight away.
			CheckIfZoneUnlocksIsAvailable();
		}

		/// <summary>
		/// Walks every unlock requirement from the tweaks data. Each zone that is still not owned
		/// and whose requirement is fulfilled becomes owned, sends an analytics event and fires
		/// OnZoneUnlockedEvent. Owned zones are skipped, so repeated calls raise no duplicate
		/// events.
		/// </summary>
		void CheckIfZoneUnlocksIsAvailable() 
		{
			var tweaksBackendAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
			if (tweaksBackendAddon != null) 
			{
				var tweaksData = tweaksBackendAddon.Data as ECDS2017TweaksData;

				foreach (ZoneUnlockRequirement req in tweaksData.ZoneUnlockRequirements) 
				{
					ZoneData zoneData = GetZoneData(req.ZoneId);

					if (zoneData != null && !zoneData.Owned.StoredValue && req.IsFullilled()) 
					{
						zoneData.Owned.StoredValue = true;

                        new ZoneUnlockedAnalyticsAction(req.ZoneId).Send();

						OnZoneUnlockedEvent.Invoke(zoneData);
					}
				}
			}
		}

		/// <summary>
		/// Counts owned cars whose class, as reported by the tweaks data, equals the given class.
		/// </summary>
		int CountOwnedCarsByClass(CarClassType _carClass)
		{
			var theAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
			return m_availableCars.Values.Count(_car => _car.Owned.StoredValue && IsCarClass(theAddon.Data as ECDS2017TweaksData, _car.CarType, _carClass));
		}

		bool IsCarClass(ECDS2017TweaksData _tweaksData, CarType _carId, CarClassType _carClass)
		{
			// Also yields false when no GameApp instance is valid.
			if (GameApp.IsInstanceValid && _tweaksData.GetCarClassFromCarId(_carId) == _carClass)
				return true;

			return false;
		}

        #region PublicAPI

        /// <summary>
        /// Runs each car record's own check against the tweaks data, its car info and the colors,
        /// and returns true if any record changed. Every record is checked; there is no early exit.
        /// </summary>
        public bool CheckGameValues(ECDS2017TweaksData _tweaksData, AvailableCars _cars, AvailableCarColors _carColors)
        {
            bool atLeastOneChanged = false;
            foreach (CarData carData in m_availableCars.Values)
            {
                if(carData.CheckGameValues(_tweaksData, _cars.GetCarInfo4CarType(carData.CarType), _carColors))
                {
                    atLeastOneChanged = true;
                }
            }
			return atLeastOneChanged;
        }


		/// <summary>
		/// For a type with no record it returns false and leaves the selection alone. Reselecting
		/// the current car returns true without raising the event.
		/// </summary>
		public bool SelectCarByType(CarType _type)
		{
			int carIndex = (int)_type;
			if (m_availableCars.ContainsKey(carIndex))
			{
				bool changed = m_selectedCarIndex != carIndex;
				m_selectedCarIndex = carIndex;

				if (changed)
				{
					OnSelectionChangeEvent.Invoke(_type);
				}

				return true;
			}

			return false;
		}

		public CarData GetCarData(CarType _type)
		{
			if (HasCarData(_type))
			{
				return m_availableCars[(int) _type];
			}

			return null;
		}

		/// <summary>
		/// Unlike car selection, changing the zone raises no event.
		/// </summary>
		public bool SelectZoneByType(ZoneType _type)
		{
			if (HasZoneData(_type))
			{
				m_selectedZoneIndex = (int)_type;
				return true;
			}

			return false;
		}

		public ZoneData GetZoneData(ZoneType _type)
		{
			if (HasZoneData(_type))
			{
				return m_availableZones[(int)_type];
			}

			return null;
		}

        /// <summary>
        /// The currency, price and discount strings only feed the analytics event; no funds are
        /// checked or spent here. For an unknown type the fail event fires and false is returned.
        /// </summary>
        public bool PurchaseCar(CarType _type, string _currencyType, string _price, string _priceDiscount)
		{
			if (HasCarData(_type))
			{
				var car = GetCarData(_type);
				car.Owned.StoredValue = true;
				OnCarPurchaseEvent.Invoke(_type);

                new CarBoughtAnalyticsAction(_type, _currencyType, _price, _priceDiscount).Send();


				// Selection happens after the purchase event, so listeners see the purchase before
				// any selection change.
				SelectCarByType(car.CarType);

				// A newly owned car can fulfil a zone requirement, so unlocks are rechecked before
				// the save request.
				CheckIfZoneUnlocksIsAvailable();

                GameApp.Instance.RequestSaveGame(); // Force backup when personal money changes

				return true;
			}

			OnCarPurchaseFailEvent.Invoke(_type);

			return false;
        }

        #endregion

        #region Utils

		bool HasCarData(CarType _type)
		{
			return m_availableCars.ContainsKey((int)_type);
		}

		bool HasZoneData(ZoneType _type)
		{
			return m_availableZones.ContainsKey((int)_type);
		}

		private void SetDefaultOwnedZones(ZoneType[] _zoneIDs)
		{
			foreach (var id in _zoneIDs) SetDefaultOwnedZones(id);
		}

		/// <summary>
		/// Grants ownership quietly, with no event or analytics; unknown zone types are ignored.
		/// </summary>
		private void SetDefaultOwnedZones(ZoneType _zoneID)
		{
			var zoneData = GetZoneData(_zoneID);
			if (zoneData != null)
			{
				if (!zoneData.Owned.StoredValue)
				{
					zoneData.Owned.StoredValue = true;
				}
			}
		}

		private void SetDefaultOwnedCars(CarType[] _carIDs)
		{
			foreach (var id in _carIDs) SetDefaultOwnedCar(id);
		}

		/// <summary>
		/// A newly granted car also becomes the selection. The tweaks car order is set from this
		/// car on every call, even when it was already owned.
		/// </summary>
		private void SetDefaultOwnedCar(CarType _carID)
		{
			var carData = GetCarData(_carID);
			if (carData != null)
			{
				if (!carData.Owned.StoredValue)
				{
					carData.Owned.StoredValue = true;

                    m_selectedCarIndex = (int)_carID;
                }
				var tweaksBackendAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
				if (tweaksBackendAddon != null)
				{
					var tweaksData = (ECDS2017TweaksData)tweaksBackendAddon.Data;
					tweaksData.SetCarOrderWithInitialCar(_carID);
				}
			}
		}

		#endregion
    }
}
