/*
 * An asset that pairs a CarClassType with its sprite; GetDisplayDescription turns a class type
 * into translated text through a key table indexed by the enum's value.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.UI.Localization;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Car/Class")]
    public class CarClass : ScriptableObject
    {
        public CarClassType CarClassType;
        public Sprite CarClassSprite;

        // the description of each class, in the order of CarClassType
        private static readonly string[] s_descriptions =
        {
            "", "STR_LIGHTWEIGHT_CLASS_DESCRIPTION", "STR_CLASSIC_CLASS_DESCRIPTION", "STR_SPORT_CLASS_DESCRIPTION",
            "STR_ELECTRIC_CLASS_DESCRIPTION", "STR_HYPERCAR_CLASS_DESCRIPTION", "STR_OFFROAD_CLASS_DESCRIPTION", ""
        };

        public static string GetDisplayDescription(TranslationManager _translationMgr, CarClassType _type)
        {
            // The table follows CarClassType order, so INVALID (0) and ALL (7) give empty keys; a
            // value above 7 is outside the array and throws.
            string key = s_descriptions[(int)_type];
            return key.Length > 0 ? _translationMgr.GetString(key) : string.Empty;
        }
    }
}
