using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    /// A paint: its colour and its materials in the garage and when driving.
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Car/Color")]
    public class CarColor : ScriptableObject
    {
        public CarColorType Id;
        public Color Color;
        public Material MaterialGarage;
        public Material MaterialActionPhase;
        public TweakableCarPaintInAppPurchaseItem PurchaseItem;

        /// The place of the paint in a car's owned colours (the paints in their order, without INVALID).
        public static int GetIndex4CarColor(CarColorType _color)
        {
            return (int)_color - 1;
        }
    }
}
