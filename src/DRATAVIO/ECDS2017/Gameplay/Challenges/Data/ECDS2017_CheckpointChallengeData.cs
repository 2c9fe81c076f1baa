/*
 * Concrete save-data type for the checkpoint challenge; it adds nothing to the inherited time-tier
 * claimed flags.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Gameplay.Challenges.Data;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges.Data
{
    [DataClass("ECDS2017 Checkpoint Challenge Data", 2u, 0u)]
    public sealed class ECDS2017_CheckpointChallengeData : ECDS2017_TimeTiersChallengeData
    {
    }
}
