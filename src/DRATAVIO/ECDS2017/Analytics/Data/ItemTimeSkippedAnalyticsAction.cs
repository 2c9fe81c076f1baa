/*
 * Builds the item_time_skipped event from a reward unlocker and a skip type string given by the
 * caller.
 */
using System.Collections.Generic;
using GameLibrary.Gameplay.Rewards.Addons.Data;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ItemTimeSkippedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly RewardUnlocker m_unlocker;
        private readonly string         m_skipType;
        #endregion
        
        #region Inheritance
        public ItemTimeSkippedAnalyticsAction(RewardUnlocker _unlocker, string _skipType)
        {
            m_unlocker = _unlocker;
            m_skipType = _skipType;
        }
        #endregion

        #region Properties
        protected override string EventName => "item_time_skipped";
        #endregion

        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            // timer is the full unlock time the box requires, while time_skiped is the time still
            // pending when ComputeParams runs. It is in seconds, as a double that may carry a
            // fraction, such as 90.5.
            Dictionary<string, object> ret = new Dictionary<string, object>(4)
            {
                { "box_id", m_unlocker.Reward.AnalyticsId },
                { "timer", m_unlocker.Reward.RequiredTime2UnlockInSeconds },
                { "skip_type", m_skipType },
                { "time_skiped", m_unlocker.RealPendingTime.TotalSeconds }
            };
            return ret;
        }
        #endregion
    };
}
