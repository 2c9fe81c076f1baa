using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUnlock
{
    /// The prices a car can be bought for: each requirement is one (soft or hard currency, or its blueprints).
    [DataClass("Car Unlock Requirement")]
    public sealed class CarUnlockRequirement : DataContainer
    {
        [Data("Car Id")]
        public CarType CarId;

        [Child("Requirements")]
        public List<Requirement> Requirements;
    }
}
