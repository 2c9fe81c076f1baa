/*
 * Single-choice garage list of cars whose order comes from the tweaks data's CarOrder rather than
 * from the AvailableCars asset. The first populate looks up the scene's GarageStandCarSelector.
 * Whenever the selection count becomes positive, the stand switches to the selected car type and
 * OnCarChangeEvent reports it. The default selection is WindowConfiguration.SelectedCar, falling
 * back to the current slot's SelectedCarType when the configuration holds INVALID. ResetSelection
 * copies that saved type into the configuration before the base reset.
 */
using System.Linq;
using System;
using System.Collections.Generic;

using GameLibrary.Core.UI.Windows.Utils;
using GameLibrary.Core.Addons.Utils;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Tweaks.Addons;

using DRATAVIO.ECDS2017.UI.Garage;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.SaveGame.Data;

using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
	public class CarInfoProxyList: ProxySelectableList<CarInfo>
	{
        #region Types

		[System.Serializable]
		public class CarChangeEvent : UnityEvent<CarType> {};

        #endregion

		#region Inspector Data

		[Header("Data")]
		public AvailableCars                Cars;
        public AvailableCars                DebugCars;
		public M200_GarageWindowConfiguration WindowConfiguration;

		#endregion

        #region Private Data

        /// <summary>
        /// Fetched from the tweaks backend when the cache is created, and shared with the cache so
        /// the list follows CarOrder.
        /// </summary>
        private ECDS2017TweaksData          m_theTweaksData;

        // Cache
        private GarageStandCarSelector          m_garageStand;              

        #endregion

        #region Public Data

        /// <summary>
        /// Carries the car type already applied to the garage stand.
        /// </summary>
        public CarChangeEvent                   OnCarChangeEvent 	    = new CarChangeEvent(); 

        #endregion

        #region // Public methods

        /// <summary>
        /// Returning false keeps the list single-choice, so the handlers read only m_selecteds[0].
        /// </summary>
        override public bool AllowMultiSelection
        {
            get { return false; }
        }

        /// <summary>
        /// Null when nothing is selected or when the selected proxy is not a CarInfoProxyListItem.
        /// </summary>
        public CarInfoProxyListItem GetSelectedProxy
        {
            get { return (m_selecteds.Count > 0) ? m_selecteds[0] as CarInfoProxyListItem : null; }
        }
		
        /// <summary>
        /// Discards any car chosen earlier in the window in favour of the one saved in the current
        /// slot.
        /// </summary>
        override public void ResetSelection()
	    {
            ECDS2017Slot userData   = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();

			WindowConfiguration.SelectedCar = userData.SelectedCarType;

			base.ResetSelection();
	    }

        #endregion

        #region // Private Methods

        /// <summary>
        /// Precondition: the tweaks backend addon must be registered under ADDON_TOKEN and hold
        /// ECDS2017TweaksData. Its result is dereferenced directly and also handed to the cache for
        /// ordering.
        /// </summary>
        protected override CacheList<CarInfo> CreateCachedItemList(Addon theAddon)
		{
            // Get the tweaks
            var gameApp                                                 = GameLibrary.Core.Utils.Singleton<GameApp>.Instance;

            TweaksBackendAddon tweaksBackend                           = (gameApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN)) as TweaksBackendAddon;
            this.m_theTweaksData                                     = tweaksBackend.Data as ECDS2017TweaksData;

            // Send them in
            return new CachedCarInfoList(Cars, DebugCars, m_theAddon, this.m_theTweaksData);
		}

		/// <summary>
		/// Handlers are added after the base registration. UnRegisterEvents removes them before
		/// calling the base teardown.
		/// </summary>
		protected override void RegisterEvents()
		{
			base.RegisterEvents();

			OnSelectedCountChangedEvent.AddListener(OnSelectedCountChangedEventHandler);
			m_cache.OnPopulateListEvent.AddListener(OnPopulateListEventHandler);
		}

		protected override void UnRegisterEvents()
		{
			m_cache.OnPopulateListEvent.RemoveListener(OnPopulateListEventHandler);
			OnSelectedCountChangedEvent.RemoveListener(OnSelectedCountChangedEventHandler);

			base.UnRegisterEvents();
		}

		protected override ProxyListItem<CarInfo> GetProxyComponent(GameObject go)
		{
	        return go.GetComponent<CarInfoProxyListItem>();
        }

        /// <summary>
        /// Example: a configured type of INVALID with SelectedCarType B saved in the slot selects
        /// the item whose CarType is B. If no item matches, nothing is selected.
        /// </summary>
        protected override void SelectDefaultItems()
        {
			CarType selectedCarType = WindowConfiguration.SelectedCar;
			if (selectedCarType == CarType.INVALID)
			{
				ECDS2017Slot userData   = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();

				selectedCarType         = userData.SelectedCarType;
            }

            ProxyListItem<CarInfo> proxyListItem    = m_items.FirstOrDefault(_i => _i.Item.CarType == selectedCarType);

			if (proxyListItem != null)
            {
                proxyListItem.Select();
            }
        }

		/// <summary>
		/// The scene search is cached. It is repeated on each populate only while no stand has been
		/// found.
		/// </summary>
		protected void OnPopulateListEventHandler(CacheList<CarInfo>.OnPopulateListEventData _data)
		{
			if (m_garageStand == null)
			{
				m_garageStand	= GameObject.FindObjectOfType<GarageStandCarSelector>();
			}
		}

        /// <summary>
        /// A count of 0 (deselection) or a missing stand leaves both the stand and listeners
        /// untouched.
        /// </summary>
        private void OnSelectedCountChangedEventHandler(int _count)
		{
			if (_count > 0 && m_garageStand != null)
			{
				CarType result	= m_selecteds[0].Item.CarType;

				m_garageStand.ChangeCar(result);

				OnCarChangeEvent.Invoke(result);
			}

		}

        #endregion Private Methods
        
        #region Nested Classes

        /// <summary>
        /// Cache backing for the cars. Duplicates are compared with ==, and removal is always
        /// refused through callback(false).
        /// </summary>
        private sealed class CachedCarInfoList: CacheList<CarInfo>
        {
            #region // Private Data

            private AvailableCars   m_cars;
            private ECDS2017TweaksData m_theTweaksData;
            #endregion Private Data

            #region // Constructor

            public CachedCarInfoList(AvailableCars _cars, AvailableCars _debugCars, Addon _owner, ECDS2017TweaksData _theTweaksData) : base(_owner)
			{
                m_cars          = _cars;
                m_theTweaksData = _theTweaksData;
            }

			#endregion Constructor

			#region // Public Properties

			protected override bool DataIsLocal
			{
				get { return true; }
			}

			#endregion Public Properties

			#region // Public methods

			/// <summary>
			/// Produces one entry per CarOrder element, in that order. For example, order [B, A]
			/// with Cars {A, B, C} yields [B, A], leaving C out. An order entry that matches no car
			/// adds the FirstOrDefault default, null. carCount only sizes the list's initial
			/// capacity.
			/// </summary>
			protected override void PopulateListImpl(Action<CarInfo[]> callback)
			{
                var carOrder                = this.m_theTweaksData.CarOrder.ToArray();
                var carCount                = this.m_cars.Cars.Length;
                var cars                    = new List<CarInfo>(carCount);
                for (int i = 0; i < carOrder.Length; ++i)
                {
                    cars.Add(this.m_cars.Cars.FirstOrDefault(_c => _c.CarType == carOrder[i]));
                }
				callback(cars.ToArray());
			}

			protected override bool IsDuplicatedImpl(CarInfo newItem, CarInfo oldItem)
			{
                return newItem == oldItem;
            }

			protected override void RemoveImpl(CarInfo oldItem, Action<bool> callback)
			{
				callback(false);
			}

			#endregion // Public methods
		 }
		#endregion // Nested Classes
	}
}
