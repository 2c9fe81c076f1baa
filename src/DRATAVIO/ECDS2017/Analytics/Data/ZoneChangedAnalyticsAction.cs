/*
 * Builds the zone_changed event from the current car (without class), the zone now stored in the
 * slot and the previous zone given at construction.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ZoneChangedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly ZoneType m_fromZoneId;
        #endregion
        
        #region Inheritance
        public ZoneChangedAnalyticsAction(ZoneType _fromZoneId)
        {
            m_fromZoneId = _fromZoneId;
        }
        #endregion

        #region Properties
        protected override string EventName => "zone_changed";
        #endregion

        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            Dictionary<string,object> ret = new Dictionary<string, object>(6);
            AddCarData(ret, false);
            // The current zone is read from the slot when ComputeParams runs, so the slot must
            // already hold the new zone. SetZoneOnSlot writes it before calling Send.
            AddCurrenZone(ret);
            ret.Add("zone_from", System.Enum.GetName(typeof(ZoneType), m_fromZoneId));
            return ret;
        }
        #endregion
    };
}
