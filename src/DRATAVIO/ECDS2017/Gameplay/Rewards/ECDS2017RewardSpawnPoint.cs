using GameLibrary.Gameplay.Rewards;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.Rewards
{
    /// A reward box in free roam (the spawner's box prefabs): the car picks it up by driving into it, and it goes.
    public sealed class ECDS2017RewardSpawnPoint : RewardSpawnPoint
    {
        protected override void OnPickUp()
        {
            Destroy(gameObject);
        }
    }
}
