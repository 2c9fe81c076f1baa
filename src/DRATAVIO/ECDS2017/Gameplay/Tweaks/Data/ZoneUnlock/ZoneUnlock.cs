/*
 * Describes how one zone is unlocked: the zone's ZoneType plus a list of Requirement children.
 * Each Requirement subclass decides for itself whether it holds, and the zone's check is all of
 * them together.
 */
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.ZoneUnlock
{
    /// A zone unlocks once each of its requirements is met by the current user.
    [DataClass("Zone Unlock Requirement")]
    public sealed class ZoneUnlockRequirement : DataContainer
    {
        [Data("Zone Id")]
        public ZoneType ZoneId;

        [Child("Requirements")]
        public List<Requirement> Requirements;

        public bool IsFullilled()
        {
            // With an empty list, All returns true, so the zone counts as fulfilled.
            return Requirements.All(_requirement => _requirement.IsFullFilled());
        }
    }

    [DataClass("Zone Requirement")]
    public abstract class Requirement : DataContainer
    {
        public abstract bool IsFullFilled();
    }
}
