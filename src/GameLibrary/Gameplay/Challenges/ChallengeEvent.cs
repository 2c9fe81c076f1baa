/*
 * A parameterless, serializable event used for challenge lifecycle notifications.
 */
using System;
using UnityEngine.Events;

namespace GameLibrary.Gameplay.Challenges
{
    [Serializable]
    public class ChallengeEvent : UnityEvent
    {
    }
}
