/*
 * On click, sends the incentivized_video event with the Location string set on this component as
 * the video location.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class WatchVideoFireAnalytics : MonoBehaviour
    {
        #region Attributes
        public string Location;
        #endregion
        
        #region Inheritance 
        public WatchVideoFireAnalytics()
        { }
        #endregion
        
        #region Unity
        public void OnClick()
        {
            new IncentivizedVideoAnalyticsAction(Location).Send();
        }
        #endregion
    };
}
