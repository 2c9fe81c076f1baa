using GameLibrary.Core.App.Utils;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Common
{
    /// Where a spawn location is in a driving scene, and the loader of the level it streams in.
    public class SpawnLocationBehaviour : MonoBehaviour
    {
        public SpawnLocation SpawnLocation;
        public WaitForNextLevel LevelLoader;
    }
}
