using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.ZoneUnlock.Implementation
{
    /// The current user owns at least Quantity cars of the class (ALL: of any class).
    [DataClass("Owned Cars Requirement")]
    public sealed class OwnedCarsRequirement : Requirement
    {
        [Data("Car Class")]
        public CarClassType CarClass;

        [Data("Quantity")]
        public int Quantity;

        public override bool IsFullFilled()
        {
            ECDS2017Slot slot = GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();
            switch (CarClass)
            {
                case CarClassType.LIGHTWEIGHT:
                    return slot.OwnedLightWeightCarCount >= Quantity;
                case CarClassType.CLASSIC:
                    return slot.OwnedClassicCarCount >= Quantity;
                case CarClassType.SPORT:
                    return slot.OwnedSportCarCount >= Quantity;
                case CarClassType.ELECTRIC:
                    return slot.OwnedElectricCarCount >= Quantity;
                case CarClassType.HYPERCAR:
                    return slot.OwnedHyperCarCount >= Quantity;
                case CarClassType.OFFROAD:
                    return slot.OwnedOffRoadCarCount >= Quantity;
            }
            return slot.OwnedCarCount >= Quantity;
        }
    }
}
