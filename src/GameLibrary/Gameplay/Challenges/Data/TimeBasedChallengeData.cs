using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Challenges.Data
{
    [DataClass("Time Based Challenge Data")]
    public abstract class TimeBasedChallengeData : ChallengeData
    {
        /// The best time of a finished run; 0 while there is none.
        [Data("Best Time", 0u, 0f)]
        public float BestTime;
    }
}
