using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Car/Class")]
    public class CarClass : ScriptableObject
    {
        public CarClassType CarClassType;
        public Sprite CarClassSprite;
    }
}
