/*
 * Runs a clock between StartChallenge and EndChallenge, passes the finished time to the reward,
 * and keeps the saved best time.
 */
using GameLibrary.Gameplay.Challenges.Data;
using UnityEngine;

namespace GameLibrary.Gameplay.Challenges
{
    /// A challenge against the clock: the clock runs (in game time) from its start to its end; a run faster than
    /// the best time is the new best time.
    public abstract class TimeBasedChallenge : Challenge
    {
        public ChallengeEvent OnChallengeFinishEvent = new ChallengeEvent();
        public ChallengeEvent OnNewBestTime = new ChallengeEvent();

        private bool m_isRunning;
        private float m_startTime;
        private float m_clockTime;

        public float ClockTime
        {
            // While running, the time is computed live: started at 10 s and read at 42.5 s, it
            // gives 32.5. After the end, the value is frozen.
            get { return m_isRunning ? Time.time - m_startTime : m_clockTime; }
        }

        public override void StartChallenge()
        {
            base.StartChallenge();
            m_startTime = Time.time;
            m_isRunning = true;
        }

        public override void EndChallenge()
        {
            // Ending twice, or ending without a start, does nothing, so the best time and the
            // events are handled once per run.
            if (!m_isRunning)
            {
                return;
            }
            m_clockTime = ClockTime;
            m_isRunning = false;
            base.EndChallenge();

            ((TimeBasedChallengeReward)ChallengeReward).ActualTime = m_clockTime;
            TimeBasedChallengeData data = (TimeBasedChallengeData)ChallengeData;
            // A BestTime of 0 means there is none, so the first run sets it. With best 0 and a run
            // of 30, best becomes 30; with best 30 and a run of 28, it becomes 28.
            if (data.BestTime <= 0f || m_clockTime < data.BestTime)
            {
                data.BestTime = m_clockTime;
                OnNewBestTime.Invoke();
            }
            OnChallengeFinishEvent.Invoke();
        }

        public override void UnloadChallenge()
        {
            m_isRunning = false;
            m_clockTime = 0f;
            base.UnloadChallenge();
        }
    }
}
