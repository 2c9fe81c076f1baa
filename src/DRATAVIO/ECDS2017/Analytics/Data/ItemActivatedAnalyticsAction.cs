/*
 * Builds the item_activated event from one reward item: its spawn point id, its analytics box id
 * and the unlock time in seconds it requires.
 */
using System.Collections.Generic;
using GameLibrary.Gameplay.Rewards.Addons.Data;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public sealed class ItemActivatedAnalyticsAction : ECDS2017AnalyticsAction
    {
        #region Attributes
        private readonly RewardItem m_rewardItem;
        #endregion
        
        #region Inheritance
        public ItemActivatedAnalyticsAction(RewardItem _rewardItem)
        {
            m_rewardItem = _rewardItem;
        }
        #endregion
        
        #region Properties
        protected override string EventName => "item_activated";
        #endregion
        
        #region Methods
        protected override Dictionary<string, object> ComputeParams()
        {
            // Values are read from the stored item when ComputeParams runs, not copied at
            // construction, so later changes to the item show up in the event.
            Dictionary<string, object> ret = new Dictionary<string, object>(2)
            {
                {"spawn_id", m_rewardItem.SpawnPointId},
                {"box_id", m_rewardItem.AnalyticsId},
                {"timer", m_rewardItem.RequiredTime2UnlockInSeconds}
            };
            return ret;
        }
        #endregion
    };
}
