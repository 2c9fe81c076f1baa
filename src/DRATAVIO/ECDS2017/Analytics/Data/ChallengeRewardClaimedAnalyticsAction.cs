/*
 * Reports a claimed challenge reward as "challenge_reward_claim", with the claim type and the soft
 * and hard currency amounts received.
 */
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ChallengeRewardClaimedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly bool m_isIncentivized;
        private readonly int m_scQuantity;
        private readonly int m_hcQuantity;

        #endregion

        /// <summary>
        /// Values are stored as given with no range check, so negative amounts would be sent as
        /// they are.
        /// </summary>
        public ChallengeRewardClaimedAnalyticsAction(bool _isIncentivized, int _scQuantity, int _hcQuantity)
        {
            m_isIncentivized = _isIncentivized;
            m_scQuantity = _scQuantity;
            m_hcQuantity = _hcQuantity;
        }

        #region Overrides of ECDS2017AnalyticsAction

        protected override string EventName => "challenge_reward_claim";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>(8);

            // Incentivized claims are labelled "Video" and all others "Normal". Both quantities
            // are sent as integers, including zero.
            data.Add("type", m_isIncentivized ? "Video" : "Normal");
            data.Add("sc_reward_quantity", m_scQuantity);
            data.Add("hc_reward_quantity", m_hcQuantity);

            return data;
        }

        #endregion
    }
}
