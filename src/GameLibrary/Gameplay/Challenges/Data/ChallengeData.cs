using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Challenges.Data
{
    /// A challenge's progress, kept in the user's save.
    [DataClass("Challenge Data")]
    public abstract class ChallengeData : DataContainer
    {
    }
}
