/*
 * On click, sends game_start for the zone in ZoneId, which is hidden in the inspector and so set
 * from code. The INVALID zone sends nothing.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class GameStartFireAnalytics : MonoBehaviour
    {
        #region Attributes
        [HideInInspector]public ZoneType ZoneId;
        #endregion
        
        #region Inheritance
        public GameStartFireAnalytics()
        { }
        #endregion
        
        #region Unity
        public void OnClick()
        {
            if (ZoneId != ZoneType.INVALID)
            {
                new GameStartAnalyticsAction(ZoneId).Send();
            }
        }
        #endregion
    };
}
