/*
 * Builds the zone_unlocked event for a given zone. It adds the player's total played time from the
 * time addon's user data and the highest session count reported by any analytics addon.
 */
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Utils;
using GameLibrary.OnLine.Analytics.Addons.Interfaces;
using GameLibrary.OnLine.Analytics.SaveGame.Data;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.SaveGame.Data;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ZoneUnlockedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly ZoneType m_zoneId;
        #endregion
        
        #region Inheritance
        public ZoneUnlockedAnalyticsAction(ZoneType _zoneId)
        {
            m_zoneId = _zoneId;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "zone_unlocked";
        #endregion

        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            const int PARAMS_COUNT = 3;
            GameLibrary.Core.App.GameApp instance = Singleton<GameLibrary.Core.App.GameApp>.Instance;
            GameLibrary.Core.SaveGame.Data.UserData user = instance.UserMgr.GetCurrentUser;
            TimeManagerAddonUserData timeUserData = (TimeManagerAddonUserData)user.GetAddonData(TimeManagerBackendAddon.ADDON_TOKEN);
            
            // Appending 0 keeps Max from throwing when no analytics addons exist and means the
            // result is never negative. For example, addons reporting 3 and 7 sessions give 7, and
            // no addons give 0.
            double maxSessions = instance.GetAddons<IAnalyticsAddon>().Select(_addon => (_addon.GetAddonUserData() as AnalyticsAddonUserData).TotalSessions).Concat(new double[]{0}).Max();

            string zoneStringName = System.Enum.GetName(typeof(ZoneType), m_zoneId);
   
            Dictionary<string, object> ret = new Dictionary<string, object>(PARAMS_COUNT)
            {
                { "zone_id", (int) m_zoneId },
                { "zone_name", zoneStringName },
                { "zone_or_expansion", (zoneStringName != null && (zoneStringName.Contains("EXPANSION")) ? "expansion":"zone")},
                { "gameplay_time", timeUserData.TotalPlayedTime},
                { "sessions", maxSessions }
            };
            return ret;
        }
        #endregion
    };
}
