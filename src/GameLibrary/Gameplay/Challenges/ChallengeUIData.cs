using UnityEngine;

namespace GameLibrary.Gameplay.Challenges
{
    /// Where the UI goes when a challenge is loaded and when it is left.
    public abstract class ChallengeUIData : ScriptableObject
    {
        public abstract void Go2ChallengeHUD();
        public abstract void Go2GameHUD();
    }
}
