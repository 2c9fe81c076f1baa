/*
 * Asset listing car colours, with lookups by colour type that use the first entry whose Id
 * matches.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;
using System.Linq;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    [CreateAssetMenu(menuName="DRATAVIO/ECDS 2017/Car/Color/List")]
    public class AvailableCarColors : ScriptableObject
    {
        public CarColor[] Colors;

        /// <summary>
        /// garageMaterial picks MaterialGarage, which is the default, and otherwise
        /// MaterialActionPhase.
        /// </summary>
        public Material GetMaterial4CarColor(CarColorType _carColor, bool garageMaterial = true)
        {
            Material carColorMaterial;
            if (garageMaterial == true)
            {
                carColorMaterial = Colors.FirstOrDefault(_item => _item.Id == _carColor).MaterialGarage;
            }
            else
            {
                carColorMaterial = Colors.FirstOrDefault(_item => _item.Id == _carColor).MaterialActionPhase;             
            }

            return carColorMaterial;
        }

        /// <summary>
        /// Yields FirstOrDefault's default value when no entry has that Id.
        /// </summary>
        public CarColor GetCarColor4CarColor(CarColorType _carColor)
        {
            return Colors.FirstOrDefault(_item => _item.Id == _carColor);
        }

        /// <summary>
        /// Uses the same first-match lookup and returns that entry's Color.
        /// </summary>
        public Color GetColor4CarColor(CarColorType _carColor)
        {
            return Colors.FirstOrDefault(_item => _item.Id == _carColor).Color;
        }

    }
}
