/*
 * Moves the current slot to the zone set on this component, and announces the change through a
 * static event and a zone_changed analytics event. Nothing happens if the app instance is not
 * valid or the slot is already in that zone.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.App;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class SetZoneOnSlot : MonoBehaviour
    {
        #region Public Attributes
        /// <summary>
        /// This field is static, so every instance shares one event, and listeners receive the new
        /// zone.
        /// </summary>
        public static ZoneChangeEvent OnZoneChangeEvent = new ZoneChangeEvent();
        #endregion

        #region Nested
        [System.Serializable]
        public class ZoneChangeEvent : UnityEvent<ZoneType>{}
        #endregion 

        #region Attributes
        public ZoneType ZoneType;
        #endregion

        #region Methods
        public void SetCurrentZone()
        {
            if (GameApp.IsInstanceValid)
            {
                var CurrentSlot = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<SaveGame.Data.ECDS2017Slot>();
                if (CurrentSlot.CurrenZone != ZoneType)
                {
                    // Listeners run before the slot is updated, and the action is built from the
                    // old zone, so zone_from keeps the previous value.
                    OnZoneChangeEvent.Invoke(ZoneType);
                    var action = new DRATAVIO.ECDS2017.Analytics.Data.ZoneChangedAnalyticsAction(CurrentSlot.CurrenZone);
                    CurrentSlot.CurrenZone = ZoneType;
                    action.Send(); 
                }
            }
        }
        #endregion
    } 
}
