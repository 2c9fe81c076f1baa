/*
 * Builds the revenue_start event from a purchase id and an attribution string, both stored at
 * construction and sent unchanged.
 */
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class RevenueStartedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly string m_purchaseId;
        private readonly string m_attribution;
        #endregion
        
        #region Inheritance
        public RevenueStartedAnalyticsAction(string _purchaseId, string _attribution)
        {
            m_purchaseId = _purchaseId;
            m_attribution = _attribution;
        }
        #endregion

        #region Properties
        protected override string EventName => "revenue_start";
        #endregion

        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            // No game state is read here, so the event depends only on the two constructor
            // arguments. RevenueStartedFireAnalytics passes the product name as the purchase id.
            Dictionary<string,object> ret = new Dictionary<string, object>(2)
            {
                {"purchase_id", m_purchaseId},
                {"attribution", m_attribution}
            };
            
            return ret;
        }
        #endregion
    };
}
