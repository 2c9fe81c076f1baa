/*
 * Describes a soft-currency pack bought with hard currency as an "sc_bought" event carrying the
 * pack id and the hard currency amount.
 */
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ConvertHard2SoftAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly string m_packId;
        private readonly string m_hardCurrencyAmount;

        #endregion

        public ConvertHard2SoftAnalyticsAction(string _packId, string _hardCurrencyAmount)
        {
            m_packId = _packId;
            m_hardCurrencyAmount = _hardCurrencyAmount;
        }

        #region Overrides of ECDS2017AnalyticsAction

        protected override string EventName => "sc_bought";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>(2)
                       {
                           { "currency_pack", m_packId },
                           { "hc_quantity", m_hardCurrencyAmount }
                       };
            return data;
        }

        #endregion
    }
}
