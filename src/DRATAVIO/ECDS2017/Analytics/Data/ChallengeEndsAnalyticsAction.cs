/*
 * Reports the end of a time-tier challenge as "challenge_ends". Parameters are gathered in order:
 * challenge, current zone and car data from the base helpers, then the finishing time, then the
 * reward result computed from the unlocked-reward map.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Challenges;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ChallengeEndsAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly ECDS2017_TimeTiersChallenge m_challenge;
        private readonly float m_time;
        /// <summary>
        /// Held by reference, so changes to the caller's dictionary before the event is sent show
        /// up in it.
        /// </summary>
        private readonly Dictionary<int, bool> m_rewardsUnlocked;

        #endregion

        public ChallengeEndsAnalyticsAction(ECDS2017_TimeTiersChallenge _challenge, float _time, Dictionary<int, bool> _rewardsUnlocked)
        {
            m_challenge = _challenge;
            m_time = _time;
            m_rewardsUnlocked = _rewardsUnlocked;
        }

        #region Overrides of ECDS2017AnalyticsAction

        protected override string EventName => "challenge_ends";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>();

            AddChallengeData(data, m_challenge);
            AddCurrenZone(data);
            AddCarData(data, true);

            data.Add("time", m_time);

            AddChallengeRewardResult(data, m_challenge, m_rewardsUnlocked);

            return data;
        }

        #endregion
    }
}
