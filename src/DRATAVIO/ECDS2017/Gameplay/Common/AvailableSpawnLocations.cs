/*
 * Asset holding the list of spawn locations, with no lookup logic of its own.
 */
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    [CreateAssetMenu(menuName="DRATAVIO/ECDS 2017/Car/Spawn Location/List")]
    public class AvailableSpawnLocations : ScriptableObject
    {
        public SpawnLocation[] Locations;
    }
}
