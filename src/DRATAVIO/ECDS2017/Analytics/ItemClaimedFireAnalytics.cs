/*
 * On click, sends item_claimed for the box in Reward with the IsX2 flag. Both fields are hidden in
 * the inspector, so code must set them before the click.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class ItemClaimedFireAnalytics : MonoBehaviour
    {
        #region Attributes
        [HideInInspector]public RewardItemMisteryBox Reward;
        [HideInInspector]public bool IsX2;
        #endregion
        
        #region Inheritance
        public ItemClaimedFireAnalytics()
        { }
        #endregion
        
        #region Unity
        public void OnClick()
        {
            new ItemClaimedAnalyticsAction(Reward, IsX2).Send();
        }

        #endregion
    }
}
