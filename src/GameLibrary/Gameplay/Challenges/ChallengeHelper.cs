using UnityEngine;

namespace GameLibrary.Gameplay.Challenges
{
    /// The scene side of a challenge: its positions and gameplay objects; the challenge finds it when it loads.
    public abstract class ChallengeHelper : MonoBehaviour
    {
        public Challenge Challenge;

        public abstract void Initialize();
        public abstract void ResetChallenge();
    }
}
