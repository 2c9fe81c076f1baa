/*
 * Builds the incentivized_video event from a caller-supplied location string and an hour taken
 * from the time backend addon.
 */
using System.Collections.Generic;
using GameLibrary.Core.Utils;
using GameLibrary.OnLine.Time.Addons;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class IncentivizedVideoAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly string m_videoLocation;
        #endregion
        
        #region Inheritance
        public IncentivizedVideoAnalyticsAction(string _videoLocation)
        {
            m_videoLocation = _videoLocation;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "incentivized_video";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            // The addon is looked up by its token and cast to TimeManagerBackendAddon. A different
            // addon type under that token throws InvalidCastException.
            TimeManagerBackendAddon timeAddon = (TimeManagerBackendAddon)Singleton<GameLibrary.Core.App.GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);
            Dictionary<string, object> ret = new Dictionary<string, object>(2)
            {   
                { "video_location", m_videoLocation},
                { "local_time", timeAddon.LastReceivedServerTime.Hour.ToString() }
            };
            return ret;
        }
        #endregion
    };
}
