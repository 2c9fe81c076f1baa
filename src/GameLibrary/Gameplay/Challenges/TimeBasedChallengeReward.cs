namespace GameLibrary.Gameplay.Challenges
{
    /// A reward that depends on the time of the run that has just ended.
    public abstract class TimeBasedChallengeReward : ChallengeReward
    {
        public float ActualTime { get; set; }
    }
}
