/*
 * Static helpers that map gameplay data to icons. A zone-unlock requirement is mapped to a sprite
 * from the car-class or car catalogue passed in. Upgrade types and currencies are mapped to
 * one-character strings, used per the region name as icon-font glyphs.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Utils {
	public class CarClass2Text {
        #region FONTAWESOME STATIC GETTERS

        /// <param name="_carClasses">Passed as argument purpouse because is easier and less memory consumpion style</param>
        static public Sprite GetIconFromRequirement(DRATAVIO.ECDS2017.Gameplay.Common.AvailableCars _availableCars, DRATAVIO.ECDS2017.Gameplay.Common.AvailableCarClasses _carClasses, Gameplay.Tweaks.Data.ZoneUnlock.Requirement _req) {
            // The type checks run in order and the first match wins; if any class-specific
            // requirement derives from TotalOwnedCarCountRequirement, its check must stay above
            // that general one.
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedLightWeightCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.LIGHTWEIGHT);
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedClassicCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.CLASSIC);
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedSportCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.SPORT);
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedElectricCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.ELECTRIC);
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedOffRoadCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.OFFROAD);
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedHyperCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.HYPERCAR);
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.TotalOwnedCarCountRequirement)
                return _carClasses.GetSprite4CarClassType(CarClassType.ALL);

            // A specific-car requirement takes its sprite from the car catalogue by CarId rather
            // than from a car class.
            if (_req is Gameplay.Tweaks.Data.ZoneUnlock.Implementation.OwnSpecificCarRequirement)
                return _availableCars.GetSprite4CarType((_req as Gameplay.Tweaks.Data.ZoneUnlock.Implementation.OwnSpecificCarRequirement).CarId);

            // Null is returned for any other requirement type and for a null requirement, since
            // "is" is false for null.
            return null;
        }


        /// <summary>
        /// Each known upgrade type maps to one glyph character; any other value, including types
        /// added to the enum later, yields "?".
        /// </summary>
        static public string GetIconFromUpgradeType(DRATAVIO.ECDS2017.Gameplay.Common.Enums.UpgradeType _upgradeType)
        {
            switch (_upgradeType)
            {
                case DRATAVIO.ECDS2017.Gameplay.Common.Enums.UpgradeType.POWER:
                    return "G";
                
                case DRATAVIO.ECDS2017.Gameplay.Common.Enums.UpgradeType.BRAKE:
                    return "F";

                case DRATAVIO.ECDS2017.Gameplay.Common.Enums.UpgradeType.HANDLING:
                    return "H";


                default:
                    return "?";
            }
        }

        /// <summary>
        /// Fixed glyph for hard currency; it must match the character used in the icon font.
        /// </summary>
        static public string GetIconForHardCurrency()
        {
            return "b";
        }

        /// <summary>
        /// Fixed glyph for soft currency, with the same constraint as the hard-currency glyph.
        /// </summary>
        static public string GetIconForSoftCurrency()
        {
            return "a";
        }

        #endregion
    }
}
