/*
 * Holds per-challenge saved data keyed by challenge name, created on demand.
 */
using System;
using System.Collections.Generic;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Challenges.Data;

namespace GameLibrary.Gameplay.Challenges.SaveGame.Data
{
    /// The user's data of every challenge, by challenge name.
    [DataClass("Challenges USER")]
    public sealed class ChallengesAddonUserData : AddonUserData
    {
        [Child("Challenges Data")]
        private readonly Dictionary<string, ChallengeData> m_challengesData;

        public ChallengeData GetChallengeData(string _challengeName, Func<ChallengeData> _createNew)
        {
            ChallengeData data;
            // A missing entry is created with the given factory and stored, so a second call with
            // the same name returns the same object.
            if (!m_challengesData.TryGetValue(_challengeName, out data))
            {
                data = _createNew();
                m_challengesData.Add(_challengeName, data);
            }
            return data;
        }
    }
}
