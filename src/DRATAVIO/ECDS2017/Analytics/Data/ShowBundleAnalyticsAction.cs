/*
 * Builds the bundle event for a bundle being shown: its id, how it was opened, where it was opened
 * from and whether it was a last chance offer.
 */
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ShowBundleAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly string     m_bundleId;
        private readonly bool       m_isForced;
        private readonly string     m_accessPoint;
        private readonly bool       m_isLastChance;
        #endregion
        
        #region Inheritance
        public ShowBundleAnalyticsAction(string _bundleId, bool _isForced, string _accessPoint, bool _isLastChance)
        {
            m_bundleId = _bundleId;
            m_isForced = _isForced;
            m_accessPoint = _accessPoint;
            m_isLastChance = _isLastChance;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "bundle";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        { 
            // The forced flag becomes the text "forced" or "voluntary", while is_last_chance stays
            // a bool, so the two flags reach the dictionary as different types.
            Dictionary<string, object> ret = new Dictionary<string, object>(3)
            { 
                {"bundle_id", m_bundleId},
                {"open_method", (m_isForced) ? "forced":"voluntary"},
                {"access_point", m_accessPoint},
                {"is_last_chance", m_isLastChance}
            };
            return ret;
        }
        #endregion
    };
}
