/*
 * Stores a user's saved play statistics: session count, distinct days played, the last counted
 * session date and accumulated played time.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using System;

namespace GameLibrary.OnLine.Time.SaveGame.Data
{
    [DataClass("Time Manager USER", 0u, 1u)]
    public sealed class TimeManagerAddonUserData : AddonUserData
    {
        [Data("Total Days Played", 1u, 0)]
        private double m_totalDaysPlayed;

        [Data("Last Session Date", 1u)]
        private DateTime m_lastSessionDate;

        [Data("Total Sessions", 1u, 0)]
        private double m_totalSessions;

        [Data("Total Played Time", 0u, 0)]
        private double m_totalPlayedTime;

        /// <summary>
        /// Dias totais jogáveis.
        /// </summary>
        public double TotalDaysPlayed => m_totalDaysPlayed;

        public DateTime LastSessionDate => m_lastSessionDate;

        public double TotalSessions => m_totalSessions;

        public double TotalPlayedTime => m_totalPlayedTime;

        public void RegisterNewSession()
        {
            m_totalSessions++;

            var _dayLimite = new TimeSpan(1, 0, 0, 0);
            // Every call counts a session, but a day counts only once more than 24 hours have
            // passed since the last counted date, which then moves to now. Sessions at hours 0, 23
            // and 25 give three sessions and two days.
            if (DateTime.UtcNow - this.LastSessionDate > _dayLimite)
            {
                m_totalDaysPlayed++;
                m_lastSessionDate = DateTime.UtcNow;
            }
        }

        public void AddPlayedTime(double _deltaTime)
        {
            // Summed as given; the addon passes the seconds between consecutive server times.
            m_totalPlayedTime += _deltaTime;
        }
    }
}
