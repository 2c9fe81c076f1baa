/*
 * The addon data type for challenges; it carries no fields of its own.
 */
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Challenges.Addons.Data
{
    [DataClass("Challenges Backend Addon Data")]
    public sealed class ChallengesBackendAddonData : AddonData
    {
    }
}
