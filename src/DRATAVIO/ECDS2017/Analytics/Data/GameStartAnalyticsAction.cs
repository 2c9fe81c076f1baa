/*
 * Builds the game_start event from the current car (without class) and a zone given at
 * construction rather than the one stored in the slot, so the caller decides which zone the game
 * starts in.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class GameStartAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly ZoneType m_zoneId;
        #endregion
        
        #region Inheritance
        public GameStartAnalyticsAction(ZoneType _zoneId)
        {
            m_zoneId = _zoneId;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "game_start";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            Dictionary<string, object> ret = new Dictionary<string, object>(5);
            AddCarData(ret, false);
            AddZone(ret, m_zoneId);
            return ret;
        }
        #endregion
    };
}
