/*
 * Analytics event for a confirmed revenue. It carries the given id as its single parameter, and
 * Send then adds the user field.
 */
namespace GameLibrary.OnLine.Analytics.Addons.Data.Implementation
{
    using System.Collections.Generic;
    using GameLibrary.Core.App;
    using GameLibrary.Core.Utils;

    public sealed class RevenueConfirmedAnalyticsAction : AnalyticsAction
    {
        private readonly string m_purchaseId;

        /// <summary>
        /// AnalyticsAddon.RevenueConfirmedFireAnalytics passes its product id here, so that value
        /// is reported under the purchase_id key.
        /// </summary>
        public RevenueConfirmedAnalyticsAction(string _purchaseId)
        {
            m_purchaseId = _purchaseId;
        }

        protected override string EventName => "revenue_confirmed";

        protected override Dictionary<string, object> ComputeParams()
        {
            return new Dictionary<string, object>(1) {{"purchase_id", m_purchaseId}};
        }
    }
}
