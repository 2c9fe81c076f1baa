/*
 * Builds the item_collected event: the current car (without class), the current zone and the spawn
 * point id, then cluster, group and whether the pickup happened in a challenge or in free roam.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards;
using GameLibrary.Gameplay.Rewards;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ItemCollectedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly RewardSpawnPoint m_spawnPoint;
        private readonly bool m_inChallenge;
        #endregion
        
        #region Inheritance
        public ItemCollectedAnalyticsAction(RewardSpawnPoint _spawnPoint, bool _inChallenge)
        {
            m_spawnPoint = _spawnPoint;
            m_inChallenge = _inChallenge;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "item_collected";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            const int PARAMS_COUNT = 8;
            Dictionary<string, object> ret = new Dictionary<string, object>(PARAMS_COUNT);
            AddCarData(ret, false);
            AddCurrenZone(ret);
            
            ret.Add("spawn_id", m_spawnPoint.Id);

            // The extra keys are added only when a reward spawner of the ECDS2017 type is
            // available. Otherwise the event carries just car, zone and spawn id.
            ECDS2017RewardSpawner spawn = GetECDS2017RewardSpawner();
            if (spawn != null)
            {
                ClusterType cluster;
                GroupType   group;

                // The lookup is static and keyed by the spawn point id. Cluster and group are sent
                // as their integer enum values in string form.
                ECDS2017RewardSpawner.FindClusterAndGroup4SpawnPoint(m_spawnPoint.Id, out cluster, out group);

                ret.Add("cluster", ((int)cluster).ToString());
                ret.Add("group_item", ((int)group).ToString());
                ret.Add("challenge_or_free_roam", (m_inChallenge) ? "challenge":"free_roam");
            }
            return ret;
        }
        #endregion
    };
}
