/*
 * Reports the start of a time-tier challenge as "challenge_start". It combines the shared
 * challenge, zone and car helpers with the challenge's reward status.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Challenges;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ChallengeStartAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Private

        private readonly ECDS2017_TimeTiersChallenge m_challenge;

        #endregion

        public ChallengeStartAnalyticsAction(ECDS2017_TimeTiersChallenge _challenge)
        {
            m_challenge = _challenge;
        }

        #region Overrides of ECDS2017AnalyticsAction

        protected override string EventName => "challenge_start";

        protected override Dictionary<string, object> ComputeParams()
        {
            var data = new Dictionary<string, object>();

            AddChallengeData(data, m_challenge);
            AddCurrenZone(data);
            AddCarData(data, true);
            // Unlike challenge_ends, which reports the reward result from a map of unlocked
            // rewards, this reports the status read from the challenge alone.
            AddChallengeRewardStatus(data, m_challenge);
            return data;
        }

        #endregion
    }
}
