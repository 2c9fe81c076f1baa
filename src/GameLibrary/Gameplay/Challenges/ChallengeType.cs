using UnityEngine;

namespace GameLibrary.Gameplay.Challenges
{
    /// The category of a challenge (its name keys the category's texts).
    public abstract class ChallengeType : ScriptableObject
    {
        public string Name;
    }
}
