/*
 * Zone unlock conditions read from the current user's current save slot.
 * TotalOwnedCarCountRequirement compares an owned-car count with Quantity. Each class subclass
 * replaces that count by overriding GetOwnedCount. OwnSpecificCarRequirement reads one car's saved
 * ownership flag instead. IsFullFilled takes no arguments, so each call reads whoever is the
 * current user at that moment.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.ZoneUnlock.Implementation
{
    /// The current user owns at least Quantity cars; the subclasses count the cars of one class.
    [DataClass("Total Owned Car Count Requirement")]
    public class TotalOwnedCarCountRequirement : Requirement
    {
        [Data("Quantity")]
        public int Quantity;

        /// <summary>
        /// Passes at equality: Quantity 3 with 3 owned cars passes, and a Quantity of 0 or less
        /// passes with no cars.
        /// </summary>
        public override bool IsFullFilled()
        {
            return GetOwnedCount(GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>()) >= Quantity;
        }

        /// <summary>
        /// The base counts all owned cars; the overrides return the slot's count for one class.
        /// </summary>
        protected virtual int GetOwnedCount(ECDS2017Slot _slot)
        {
            return _slot.OwnedCarCount;
        }
    }

    [DataClass("Total Owned LightWeight Car Count Requirement")]
    public sealed class TotalOwnedLightWeightCarCountRequirement : TotalOwnedCarCountRequirement
    {
        /// <summary>
        /// There is one override for each CarClassType except INVALID and ALL.
        /// </summary>
        protected override int GetOwnedCount(ECDS2017Slot _slot) { return _slot.OwnedLightWeightCarCount; }
    }

    [DataClass("Total Owned Classic Car Count Requirement")]
    public sealed class TotalOwnedClassicCarCountRequirement : TotalOwnedCarCountRequirement
    {
        protected override int GetOwnedCount(ECDS2017Slot _slot) { return _slot.OwnedClassicCarCount; }
    }

    [DataClass("Total Owned Sport Car Count Requirement")]
    public sealed class TotalOwnedSportCarCountRequirement : TotalOwnedCarCountRequirement
    {
        protected override int GetOwnedCount(ECDS2017Slot _slot) { return _slot.OwnedSportCarCount; }
    }

    [DataClass("Total Owned Electric Car Count Requirement")]
    public sealed class TotalOwnedElectricCarCountRequirement : TotalOwnedCarCountRequirement
    {
        protected override int GetOwnedCount(ECDS2017Slot _slot) { return _slot.OwnedElectricCarCount; }
    }

    [DataClass("Total Owned HyperCar Count Requirement")]
    public sealed class TotalOwnedHyperCarCountRequirement : TotalOwnedCarCountRequirement
    {
        protected override int GetOwnedCount(ECDS2017Slot _slot) { return _slot.OwnedHyperCarCount; }
    }

    [DataClass("Total Owned OffRoad Car Count Requirement")]
    public sealed class TotalOwnedOffRoadCarCountRequirement : TotalOwnedCarCountRequirement
    {
        protected override int GetOwnedCount(ECDS2017Slot _slot) { return _slot.OwnedOffRoadCarCount; }
    }

    /// The current user owns the car.
    [DataClass("Own Specific Car Requirement")]
    public sealed class OwnSpecificCarRequirement : Requirement
    {
        [Data("Car Id")]
        public CarType CarId;

        public override bool IsFullFilled()
        {
            // Reads the saved Owned flag of that car in the current slot; no count or class is
            // involved.
            return GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>().GetCarData(CarId).Owned.StoredValue;
        }
    }
}
