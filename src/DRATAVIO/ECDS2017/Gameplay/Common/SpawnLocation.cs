using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    /// A place to start driving: its zone and how the zone list shows it.
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Car/Spawn Location")]
    public class SpawnLocation : ScriptableObject
    {
        public ZoneType ZoneId;
        public Sprite LocationSprite;
        public Sprite IconSprite;
        public string LocationTranslationID;
        public string LocationDescriptionTranslationID;
    }
}
