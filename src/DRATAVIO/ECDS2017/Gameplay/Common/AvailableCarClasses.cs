/*
 * Asset listing car classes, with a linear lookup of the sprite for a class type.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    [CreateAssetMenu(menuName="DRATAVIO/ECDS 2017/Car/Class/List")]
    public class AvailableCarClasses : ScriptableObject
    {
        public CarClass[] CarClasses;

        /// <summary>
        /// The first matching entry wins; null is returned when the type is not listed.
        /// </summary>
        public Sprite GetSprite4CarClassType(CarClassType _carClass)
        {
            int _length = CarClasses.Length;
            for (int i = 0; i < _length; i++)
            {
                var _carClassItem = CarClasses[i];
                if(_carClassItem.CarClassType == _carClass)
                {
                    return _carClassItem.CarClassSprite;
                }
            }
            return null;
        }
    }
}
