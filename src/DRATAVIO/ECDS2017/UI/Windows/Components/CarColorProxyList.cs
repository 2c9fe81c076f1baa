/*
 * Single-choice garage list of paint colors whose items come from the inspector-assigned
 * AvailableCarColors, in their stored order. The first populate looks up the scene's
 * GarageStandCarSelector, and later populates retry only if none was found. Whenever the selection
 * count becomes positive, the chosen color is painted on that stand and its id is raised through
 * OnCarColorChangedEvent. The default selection comes from WindowConfiguration, falling back to
 * the color saved for the current user's car when the configuration holds INVALID. ResetSelection
 * first copies the saved color into the configuration.
 */
using System;
using System.Linq;

using GameLibrary.Core.UI.Windows.Utils;
using GameLibrary.Core.Addons.Utils;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;

using DRATAVIO.ECDS2017.UI.Garage;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;

using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows.Components
{
	public class CarColorProxyList: ProxySelectableList<CarColor>
	{
        #region Types

		/// <summary>
		/// Serializable so listeners can be wired in the inspector; the argument is the id of the
		/// newly painted color.
		/// </summary>
		[System.Serializable]
		public class CarColorChangedEvent : UnityEvent<CarColorType> {};

        #endregion

        #region Inspector Data

        [Header("Data")]
        public AvailableCarColors               CarColors;
        public M202_GarageWindowConfiguration   WindowConfiguration;

        #endregion

        #region Private Data

        // Cache
        private GarageStandCarSelector          m_garageStand;              

        #endregion

        #region Public Data

        /// <summary>
        /// Invoked only after a repaint, so listeners never see an id for a color the stand did not
        /// apply.
        /// </summary>
        public CarColorChangedEvent OnCarColorChangedEvent 	= new CarColorChangedEvent(); 

        #endregion

        #region // Public methods

        /// <summary>
        /// Returning false keeps the list single-choice, which is why the selection handler and
        /// GetSelectedProxy read only the first selected entry.
        /// </summary>
        override public bool AllowMultiSelection
        {
            get { return false; }
        }

        /// <summary>
        /// Null when nothing is selected, or when the first selected proxy is not a
        /// CarColorProxyListItem, since the as-cast yields null.
        /// </summary>
        public CarColorProxyListItem GetSelectedProxy
        {
            get { return (m_selecteds.Count > 0) ? m_selecteds[0] as CarColorProxyListItem : null; }
        }

        /// <summary>
        /// Writes the current slot's saved car color into the configuration before the base reset,
        /// discarding any color chosen earlier in this window.
        /// </summary>
        override public void ResetSelection()
	    {
            ECDS2017Slot userData   = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();

            WindowConfiguration.SelectedCarColor    = userData.CurrentCarData.SelectedCarColor;

            base.ResetSelection();
	    }

        #endregion

        #region // Private Methods

        /// <summary>
        /// The color data is built locally from CarColors, with m_theAddon passed as the cache
        /// owner.
        /// </summary>
        protected override CacheList<CarColor> CreateCachedItemList(Addon theAddon)
        {
            return new CachedCarColorList(CarColors, m_theAddon);
        }

        /// <summary>
        /// Hooks up both handlers after the base registration. UnRegisterEvents removes them before
        /// the base teardown, mirroring this order.
        /// </summary>
        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            OnSelectedCountChangedEvent.AddListener(OnSelectedCountChangedEventHandler);
            m_cache.OnPopulateListEvent.AddListener(OnPopulateListEventHandler);
        }

        protected override void UnRegisterEvents()
        {
            OnSelectedCountChangedEvent.RemoveListener(OnSelectedCountChangedEventHandler);
            m_cache.OnPopulateListEvent.RemoveListener(OnPopulateListEventHandler);

            base.UnRegisterEvents();
        }

        protected override ProxyListItem<CarColor> GetProxyComponent(GameObject go)
        {
	        return go.GetComponent<CarColorProxyListItem>();
        }

        /// <summary>
        /// Example: if the configuration holds INVALID and the slot's car has color X saved, the
        /// item whose Id is X is selected. If no item matches, nothing is selected.
        /// </summary>
        protected override void SelectDefaultItems()
        {
            CarColorType selectedColorType  = WindowConfiguration.SelectedCarColor;

			if (selectedColorType == CarColorType.INVALID)
			{
                ECDS2017Slot userData           = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();

                selectedColorType               = userData.CurrentCarData.SelectedCarColor;
            }

            ProxyListItem<CarColor> proxyListItem   = m_items.FirstOrDefault(_i => _i.Item.Id == selectedColorType);
            
            if (proxyListItem != null)
            {
                proxyListItem.Select();
            }
        }

		/// <summary>
		/// FindObjectOfType searches the whole scene, so the stand is cached once found. A populate
		/// that finds no stand leaves the field null, and the lookup runs again on the next
		/// populate.
		/// </summary>
		protected void OnPopulateListEventHandler(CacheList<CarColor>.OnPopulateListEventData _data)
		{
			if (m_garageStand == null)
			{
				m_garageStand	= GameObject.FindObjectOfType<GarageStandCarSelector>();
			}
		}

        /// <summary>
        /// Ignores a cleared selection (count 0) and does nothing while no stand has been found.
        /// </summary>
        private void OnSelectedCountChangedEventHandler(int _count)
		{
			if (_count > 0 && m_garageStand != null)
			{
                CarColor result	= m_selecteds[0].Item;

				m_garageStand.ChangePaint(result);

				OnCarColorChangedEvent.Invoke(result.Id);
			}
		}

        #endregion Private Methods
        
        #region Nested Classes

        /// <summary>
        /// Cache backing for the colors. Duplicates are judged with the == operator, and every
        /// removal request is answered with false.
        /// </summary>
        private sealed class CachedCarColorList: CacheList<CarColor>
        {
            #region // Private Data

            private AvailableCarColors  m_carColors;

            #endregion Private Data

            #region // Constructor

            public CachedCarColorList(AvailableCarColors _carColors, Addon _owner): base(_owner)
            {
                m_carColors     = _carColors;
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
            /// Hands over an array copy of the colors in their stored order, invoking the callback
            /// before returning.
            /// </summary>
            protected override void PopulateListImpl(Action<CarColor[]> callback)
            {
                callback(m_carColors.Colors.ToArray());
            }

            protected override bool IsDuplicatedImpl(CarColor newItem, CarColor oldItem)
            {
                return newItem == oldItem;
            }

            protected override void RemoveImpl(CarColor oldItem, Action<bool> callback)
            {
                callback(false);
            }

            #endregion // Public methods
         }
        #endregion // Nested Classes
    }
}
